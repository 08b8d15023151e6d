using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace JaldeTia.Settings.Parameters
{

    
    
    /// <summary>Define the different parameter groups</summary>
    [Serializable]
    public enum ParameterGroupType
    {
        /// <summary>
        ///     parameters that are applied to the vats
        /// </summary>
        BaseChannel,
        /// <summary>
        /// parameters for FX output.
        /// </summary>
        EffectChannel,
    }

    /// <summary>
    /// Generic parameter for MPC Tool. All specifi tools inherits this class to create their own parameters
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    [Serializable]
    public class IParameters
    {
        #region generic methods
        /// <summary>
        /// Subclasses return their own type; CopyParams compares these, so a subclass that keeps
        /// this null return throws there.
        /// </summary>
        public virtual Type GetParameterType()
        {
            return null;
        }
        
        /// <summary>
        /// Called when assigning a row of controls to suggest the next entry's setting; the base
        /// does nothing.
        /// </summary>
        public virtual void NextParameterHint()
        {
            
        }
        #endregion
        
        #region Static
        /// <summary>
        /// Copies every public property of source onto destination when both report the same
        /// parameter type; does nothing if either is null or the types differ.
        /// </summary>
        public static void CopyParams(IParameters source, IParameters destination)
        {
            if (source == null || destination == null)
                return;
            // A null type here would throw on the Equals call below.
            var type = source.GetParameterType();

            // ensure they are the same type of parameters
            var destType = destination.GetParameterType();
            if (!type.Equals(destType))
                return;
            // Iterate the Properties of the destination instance and  
            // populate them from their source counterparts  
            var destProperties = destType.GetProperties().OrderBy(p => p.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false);
            // Hidden properties (the bounds) are written first, then the rest in reflection order,
            // so a range-checked property is checked against the bounds copied with it.
            foreach (var destinationProperty in destProperties)
            {
                // Defaults to the type's zero value, or null for reference types, if the source
                // lacks the property.
                var value = destinationProperty.PropertyType.IsValueType ? Activator.CreateInstance(destinationProperty.PropertyType) : null;
                var sourceProperty = type.GetProperty(destinationProperty.Name);

                if (sourceProperty != null)
                    value = sourceProperty.GetValue(source, null);
                // Passes through the setter, so range-checked values outside the destination's
                // bounds are silently kept at the old value.
                destinationProperty.SetValue(destination, value, null);
            }
        }
        #endregion
    }

}
