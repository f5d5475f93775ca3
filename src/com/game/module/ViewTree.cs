/*
 * Keeps the GameObject of the most recently awakened ViewTree in a static field.
 */
using UnityEngine;

namespace com.game.module {
    [AddComponentMenu("NGUI/UI/ViewTree")]
	public class ViewTree : MonoBehaviour {
		
		public static  GameObject go;
		
		// Use this for initialization
		void Awake () {
            go = this.gameObject;
		}
	}
}
