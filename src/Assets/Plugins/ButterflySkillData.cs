/*
 * On Start, attaches a component whose type is found by name in AppStart.MainAssembly, so LoadMain
 * must already have loaded that assembly.
 */
using UnityEngine;
using System.Collections.Generic;
using com.game.start;

namespace Assets.Plugins
{
    public class ButterflySkillData : MonoBehaviour
    {
        public List<Transform> BomTransforms;

        public float CurrentBomIndex;

        private void Start()
        {
            var skillType = AppStart.MainAssembly.GetType("com.game.SkillLogic.ButterflySkill");
            gameObject.AddComponent(skillType);
        }

    }
}
