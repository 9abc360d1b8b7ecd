/*
 * Two particle motion modes; LeftUp is 0 and the default.
 */
using UnityEngine;

public enum ParticleMoveType
{
	LeftUp,
	Circle,
}
