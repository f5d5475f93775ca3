/*
 * Awake stores this component's GameObject in a static field for global access.
 */
using UnityEngine;

namespace com.game.module{
    [AddComponentMenu("NGUI/UI/Viewport")]
	public class Viewport : MonoBehaviour {
		
		public static  GameObject go;
		
		// Use this for initialization
		void Awake () {
			go = this.gameObject;
		}
	}
}
