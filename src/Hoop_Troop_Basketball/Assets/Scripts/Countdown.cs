using UnityEngine;

public class Countdown : MonoBehaviour {
}
