/*
 * Declares an empty interface in the long jump namespace; implementers provide no members.
 */
using UnityEngine;
using LongjumpEvent;

namespace LongjumpEvent
{
	public interface ILongjumpInputManager
	{
	}
}
