/*
 * Represents one bindable action: a name, whether it drives a fader, its parameter object and the
 * delegate to run. The parameters are wrapped in XmlAnything so that any IParameters subtype
 * survives XML saving. The delegate is not saved, so it is null after loading until it is set
 * again. ToString builds the label shown for a binding from the name and the visible parameter
 * values.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using JaldeTia.Settings.Parameters;
using System.Xml.Serialization;


namespace JaldeTia.Settings
{
    [Serializable()]
    public class Function
    {
        public string fName { get; set; }

        public bool fFader { get; set; }

        public XmlAnything<IParameters> fParameters { get; set; }

        [XmlIgnoreAttribute]
        public Action<object> fAction { get; set; }

        public Function()
        {

        }

        public Function(string name, bool fader, IParameters parameters, Action<object> action)
        {
            fName = name;
            fFader = fader;
            fParameters = new XmlAnything<IParameters>(parameters);

            fAction = action;
        }

        public override string ToString()
        {
            // The "None" placeholder shows as empty text, just as SetFunction treats it as no
            // binding.
            if (fName == "None")
                return "";

            string result = fName ?? "";

            if (fParameters != null && result.Length>0)
            {
                if (fParameters.Value != null && fParameters.Value.GetParameterType() != null)
                {
                    result += "(";
                    int i = 0;
                    foreach (PropertyInfo item in fParameters.Value.GetParameterType().GetProperties())
                    {
                        if (IsBrowsable(item))
                        {
                            if (i != 0)
                                result += ",";
                            // With fName "Bank" and one visible int property of 3, the label is
                            // Bank(3). A string value is wrapped in quotes, and properties marked
                            // not browsable are left out.
                            bool isString = item.PropertyType == typeof(string);
                            if (isString) result += "\"";
                            result += item.GetValue(fParameters.Value);
                            if (isString) result += "\"";
                            ++i;
                        }
                    }
                    result += ")";
                }
            }
            return result;
        }

        /// <summary>
        /// A property counts as browsable unless some BrowsableAttribute on it, inherited ones
        /// included, says false. A property with no such attribute is browsable.
        /// </summary>
        public bool IsBrowsable(PropertyInfo p)
        {
            bool browsable = true;
            foreach (object attribute in p.GetCustomAttributes(true))
            {
                if(attribute is BrowsableAttribute)
                {
                    if (!((BrowsableAttribute)attribute).Browsable)
                        browsable = false;
                }
            }

            return browsable;
        }
    }
}
