/*
 * Holds a modifier key, currently only Shift, and a behaviour, with defaults of Shift and Click.
 * NextParameterHint swaps Hold and Release and leaves Click as it is.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class ModifierKeyParameters:IParameters
    {
        [PropertyOrder(1)]
        public JaldeTiaModifierKeys Key { get; set; }

        [PropertyOrder(2)]
        public BehaviourType Behaviour { get; set; }

        public ModifierKeyParameters() 
        {
            Key = JaldeTiaModifierKeys.Shift;
            Behaviour = BehaviourType.Click;
        }

        public override Type GetParameterType()
        {
            return typeof(ModifierKeyParameters);
        }

        /// <summary>
        /// This flips between Hold and Release. A Click behaviour and the key are never changed
        /// here.
        /// </summary>
        public override void NextParameterHint()
        {
            if(Behaviour == BehaviourType.Hold)
            {
                Behaviour = BehaviourType.Release;
            }else if(Behaviour == BehaviourType.Release)
            {
                Behaviour = BehaviourType.Hold;
            }
        }
    }
}
