/*
 * An empty component that Unity also runs in edit mode.
 */
using UnityEngine;

namespace BRASALIO.Hardy.Debug
{
	[ExecuteInEditMode]
	public class DebugTimeController : MonoBehaviour
	{
	}
}
