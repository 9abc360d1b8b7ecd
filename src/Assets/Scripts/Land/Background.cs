/*
 * Defines an empty Unity component with no fields, methods or per-frame logic.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
}
