/*
 * Exposes one event reporting a new camera target Transform.
 */
using UnityEngine;
using DiscusEvent;

namespace Common.InGameInterfaces
{
	public interface IFlythroughManager{
		event CameraTargetChangedEventHandler CameraTargetChanged;
	}
}
