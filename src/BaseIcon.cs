/*
 * Marks an icon in a circular selection menu and records whether it is a boss icon.
 */
using UnityEngine;

public class BaseIcon : MonoBehaviour
{
    public bool isBossIcon;
}
