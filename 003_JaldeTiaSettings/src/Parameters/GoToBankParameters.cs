/*
 * Holds one bank number, kept within 1 to 500.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class GoToBankParameters : IParameters
    {
        private int bankNumber;
        public override Type GetParameterType() { return typeof(GoToBankParameters); }

        [PropertyOrder(1)]
        public int BankNumber
        {
            get { return bankNumber; }
            set
            {
                // Out-of-range values are ignored, not clamped. So NextParameterHint at 500 leaves
                // the number at 500, and a value of 0 leaves the old number in place.
                if (value < 1 || value > 500) return;
                bankNumber = value;
            }
        }

        public GoToBankParameters()
        {
            BankNumber = 1;
        }

        public override void NextParameterHint()
        {
            BankNumber++;
        }
    }
}
