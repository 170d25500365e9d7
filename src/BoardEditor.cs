/*
 * Holds one static switch, Running, which stays false unless other code sets it.
 */
using UnityEngine;

public class BoardEditor : MonoBehaviour
{
    public static bool Running;
}
