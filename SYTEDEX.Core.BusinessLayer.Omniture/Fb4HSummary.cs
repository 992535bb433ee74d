/*
 * One day's Fb4H summary: its date string, average and maximum dB, and Low, Moderate and High
 * values.
 */
namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public class Fb4HSummary
    {
        public string Date { get; set; }

        public int AveragedB { get; set; }

        public int MaximumdB { get; set; }

        public int Low { get; set; }

        public int Moderate { get; set; }

        public int High { get; set; }
    }
}
