/*
 * Empty component with no fields or behaviour of its own.
 */
using System.Runtime.CompilerServices;

using UnityEngine;

public class CatAccessoryManager : MonoBehaviour
{
}
