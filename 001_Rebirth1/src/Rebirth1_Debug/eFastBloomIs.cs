/*
 * Lists three bloom modes; ORDINARY is zero, the enum's default value.
 */
using UnityEngine;

namespace Rebirth1_Debug
{
public enum eFastBloomIs
{
	ORDINARY,
	ON,
	OFF,
}
}
