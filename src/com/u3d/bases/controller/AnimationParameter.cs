/*
 * Component holding a warning flag and an X animation speed, with no logic of its own.
 */
using UnityEngine;

namespace com.u3d.bases.controller
{
    public class AnimationParameter : MonoBehaviour
    {
        
        public bool IsWarning;
        public float AnimationXSpeed;
    }

}
