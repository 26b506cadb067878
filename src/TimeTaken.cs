using UnityEngine;

// FinishScript only declares a field of this panel.
public class TimeTaken : MonoBehaviour
{
}
