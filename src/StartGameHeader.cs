/*
 * Writes the given title into the Title label when one is assigned.
 */
using UnityEngine;

public class StartGameHeader : MonoBehaviour {
    public UILabel Title;

    public void Set(string title) {
        if (Title != null) {
            Title.text = title;
        }
    }
}
