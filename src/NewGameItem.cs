/*
 * Shows a caller-supplied string in the title label and does nothing when no label is assigned.
 */
using UnityEngine;

public class NewGameItem : MonoBehaviour {
    #region Member Variables
    public UILabel title;
    #endregion

    #region Public Methods
    public void Set(string _title) {

        if (title != null) {
            
            title.text = _title;
        }
    }
    #endregion
}
