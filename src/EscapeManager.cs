/*
 * Declares an empty MonoBehaviour with no behaviour of its own.
 */
using UnityEngine;


public class EscapeManager : MonoBehaviour {}
