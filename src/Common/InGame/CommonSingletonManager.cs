/*
 * Static lookups that find shared manager components in the scene, by tag or, for the game-center
 * manager, by type. Each call searches again instead of caching, so the callers shown here store
 * the result once in Awake.
 */
using UnityEngine;
using Common.InGameInterfaces;

namespace Common.InGame
{
    public class CommonSingletonManager
    {
        public static IGameManager GetGameManager()
        {
            // Needs an active object tagged Managers; GetScoreManager reads the same tag, so both
            // managers are expected on one object.
            return GameObject.FindWithTag("Managers").GetComponent(typeof(IGameManager)) as IGameManager;
        }


        public static IFlythroughManager GetFlythroughManager()
        {
            return GameObject.FindWithTag("Flythroughs").GetComponent(typeof(IFlythroughManager)) as IFlythroughManager;
        }

        public static IScoreManager GetScoreManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(IScoreManager)) as IScoreManager;
        }

        public static ISoundManager GetCommonSoundManager()
        {
            return GameObject.FindWithTag("Sounds").GetComponent(typeof(ISoundManager)) as ISoundManager;
        }

        public static NetworkInterpolationBase GetNetworkInterpolationBase()
        {
            return GameObject.FindWithTag("Networking").GetComponent(typeof(NetworkInterpolationBase)) as NetworkInterpolationBase;
        }

		public static MyGameCenterManager GetMyGameCenterManager()
		{
			// Found by type rather than tag, and null when no such object exists.
			return UnityEngine.Object.FindObjectOfType(typeof(MyGameCenterManager)) as MyGameCenterManager; 
		}

    }

}
