using UnityEngine;

/// <summary>
/// The garage's scroll view; currentIndex is the slot in the middle.
/// </summary>
public class Scroll : MonoBehaviour
{
    public int currentIndex;
}
