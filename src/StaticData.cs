/*
 * Holds one static menu index shared across scenes, starting at 0.
 */
using UnityEngine;

public static class StaticData
{
    public static int SelectedMenuIndexKey = 0;
}
