/*
 * Declares an empty LevelsPage component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsPage : MonoBehaviour {
}
