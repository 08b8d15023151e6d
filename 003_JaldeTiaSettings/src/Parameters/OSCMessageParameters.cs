/*
 * Holds an OSC address string and a flag for scaling to 255. A new instance starts with an empty
 * address and scaling on, and NextParameterHint is not overridden.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class OSCMessageParameters: IParameters
    {
        public bool ScaleTo255 { get; set; }

        public string OSCAddress {
            get => address;
            // The setter does no checking, so any string, including null, is stored as given.
            set
            {
                    address = value;
            }
        }
        private string address;

        public OSCMessageParameters()
        {
            OSCAddress = "";
            ScaleTo255 = true;
        }

        public override Type GetParameterType()
        {
            return typeof(OSCMessageParameters);
        }
    }
}
