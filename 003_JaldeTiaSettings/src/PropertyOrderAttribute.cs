/*
 * Marks a property with a sort position that PropertySorter reads to order it in a property grid.
 * Only properties can carry this attribute.
 */
using System;

namespace JaldeTia.Settings
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;
        public PropertyOrderAttribute(int order)
        { 
            _order = order; 
        }

        public int Order
        { 
            get
            {
                return _order; 
            }
        }
    }
}
