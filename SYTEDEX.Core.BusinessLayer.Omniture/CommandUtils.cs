namespace Foundation.Core.BusinessLayer.Commands
{
    public class CommandUtils
    {
        /// <summary>
        /// The shape is the number of steps of the program's sound balance control. The slider is
        /// centred, so the middle step gives 0.
        /// </summary>
        public int GetSoundBalanceSliderValue(int soundBalanceValue, int soundControlShape)
        {
            return soundBalanceValue - soundControlShape / 2;
        }
    }
}
