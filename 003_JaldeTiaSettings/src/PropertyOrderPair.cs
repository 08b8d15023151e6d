using System;

namespace JaldeTia.Settings
{
    /// <summary>
    /// A property name with its PropertyOrder; sorts by order, then by name for ties.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        public int CompareTo(object obj)
        {
            PropertyOrderPair other = (PropertyOrderPair)obj;
            if (_order == other._order)
                return string.Compare(_name, other._name);
            return _order.CompareTo(other._order);
        }
    }
}
