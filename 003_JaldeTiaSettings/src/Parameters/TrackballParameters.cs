/*
 * Holds a single toggle behaviour that starts as Toggle. NextParameterHint leaves it unchanged.
 */
using System;

namespace JaldeTia.Settings.Parameters
{
    [Serializable]
    public class TrackballParameters:IParameters
    {
        [PropertyOrder(1)]
        public ToggleBehaviourType Behaviour { get; set; }

        public TrackballParameters()
        {
            Behaviour = ToggleBehaviourType.Toggle;
        }

        public override Type GetParameterType()
        {
            return typeof(TrackballParameters);
        }

        /// <summary>
        /// This is empty, so stepping to the next parameter never changes the behaviour.
        /// </summary>
        public override void NextParameterHint()
        {
            
        }

        
    }
}
