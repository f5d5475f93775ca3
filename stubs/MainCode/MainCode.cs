// Stand-in for the game's main code (the larger program this client loads, not rebuilt): each class
// only says that it started. The resource-server stand-in packs this assembly as the code bundle.
using UnityEngine;

namespace com.game
{
    public class Main : MonoBehaviour
    {
        private void Start()
        {
            Debug.Log("com.game.Main started");
        }
    }
}

namespace com.game.SkillLogic
{
    public class ButterflySkill : MonoBehaviour
    {
        private void Start()
        {
            Debug.Log("com.game.SkillLogic.ButterflySkill started");
        }
    }
}

public class GameJoySDK : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("GameJoySDK started");
    }
}
