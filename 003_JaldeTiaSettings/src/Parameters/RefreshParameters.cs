/*
 * Carries no values. It has no public properties for CopyParams to copy, and its NextParameterHint
 * does nothing.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class RefreshParameters: IParameters
    {

        public override Type GetParameterType()
        {
            return typeof(RefreshParameters);
        }

        public override void NextParameterHint()
        {
            
        }
    }
}
