/*
 * Shows the player's uniforms in a horizontal table, one column each: owned uniforms first, then,
 * when the parent section is named "Store", the unowned ones. Entering the menu subscribes to the
 * table's selection event, rebuilds the list and syncs the panels; exiting unsubscribes. Each
 * selection change stores the chosen uniform and switches three panels based on how many uniforms
 * are owned and whether the selection is the active one. A successful purchase through the store
 * actions rebuilds the list.
 */
using System;
using UnityEngine;

using Zenmetor.Localization;


public class TeamStatusMenu : ShellMenu {

  #region Inspector
  public UIXTable table;
  public GameObject ownedRoot;
  public GameObject activeRoot;
  public GameObject getMoreRoot;
  public GameObject uniformPrefab;
  public UILabel uniformTypeLabel;

  public GameObject NetworkIndicator;
  #endregion

  #region Fields
  /// <summary>
  /// Last owned uniform selected in the table. It is set only when the selection is owned and found
  /// in configuration, and OnUniformClick activates it.
  /// </summary>
  private Uniform _uniform;
  #endregion

  #region Unity
  #endregion

  #region ShellMenu impl
  public override void Init() {
    base.Init();

    Refresh();

  }

  public override void OnEnter() {
    base.OnEnter();

    table.SelectionChangeEvent += OnSelectionChanged;

    NetworkIndicator.SetActive(false);

    // The team and the store show different uniforms, so the list is rebuilt on each entry.
    Refresh();

    OnSelectionChanged();
  }

  public override void OnExit() {
    base.OnExit();

    table.SelectionChangeEvent -= OnSelectionChanged;
  }

  public override void Refresh() {
    base.Refresh();

    table.Clear();
    // Owned IDs that configuration does not know are skipped, so they get no column.
    foreach (string uniformID in AppManager.Instance.UserData.UniformsOwned.Items) {
      Uniform uniform = AppManager.Instance.Configuration.Uniforms.GetByID(uniformID);
      if (uniform != null) {
        AddUniformItem(uniform);
      }
    }
    // In the store the uniforms not owned follow, for sale.
    if (parent != null && parent.SectionName == "Store") {
      foreach (Uniform uniform in AppManager.Instance.Configuration.Uniforms.Items) {
        if (!AppManager.Instance.UserData.UniformsOwned.Items.Contains(uniform.ID)) {
          AddUniformItem(uniform);
        }
      }
    }
  }
  #endregion

  #region Methods
  private void AddUniformItem(Uniform uniform) {
    GameObject uniformItemGO = (GameObject)GameObject.Instantiate(uniformPrefab);
    if (uniformItemGO != null) {
      int column = table.AddColumn();
      // Each uniform takes a new column, keyed by its ID, which OnSelectionChanged reads back
      // through GetSelectedItemId.
      table.AddItem(uniformItemGO, column, uniform.ID);
      UniformItem uniformItem = uniformItemGO.GetComponent<UniformItem>();
      bool owned = AppManager.Instance.UserData.UniformsOwned.Items.Contains(uniform.ID);
      // BuyUniform is handed to the item as its purchase callback.
      uniformItem.Set(uniform, owned, BuyUniform);
    }
  }

  private void BuyUniform(Uniform uniform) {
    GameActions.StoreActions.BuyUniform(uniform, (bool success) => {
      if (success) {
        parent.ShowUniformPurchasedDialog(uniform);
        Refresh();
      }
    });
  }
  #endregion

  #region UI Events
  public void OnUniformClick() {

    // The click sound plays only for a change of uniform, but SetActiveUniform runs either way,
    // with OnSelectionChanged as its callback to update the panels.
    if (AppManager.Instance.UserData.ActiveUniform != _uniform) {
      AppManager.Instance.GameSoundManager.PlayUIClick();
    }
    GameActions.StoreActions.SetActiveUniform(_uniform, OnSelectionChanged);

  }

  public void OnGetMoreClick() {

    parent.StoreUniformsPressed(0);

  }

  public void OnLeftClick() {

    int column = table.GetSelectedColumn();
    // Column 0 is the leftmost, so there is no move and no sound there.
    if (column > 0) {
      AppManager.Instance.GameSoundManager.PlayUIClick();
      table.SetSelection(column - 1, 0, true);
    }

  }

  public void OnRightClick() {

    int column = table.GetSelectedColumn();
    // The same guard at the right end: for 5 columns, column 4 stays put.
    if (column < (table.GetColumnsCount() - 1)) {
      AppManager.Instance.GameSoundManager.PlayUIClick();
      table.SetSelection(column + 1, 0, true);
    }

  }

  #endregion

  #region Events



  public void OnSelectionChanged() {

    string uniformId = table.GetSelectedItemId() as string;

    // Unowned store uniforms return here, so _uniform and the panels keep their previous state.
    if (!AppManager.Instance.UserData.UniformsOwned.Items.Contains(uniformId)) {
      Debug.LogError("StoreUniformsMenu: uniform ID " + uniformId + " not found in configuration!");
      return;
    }

    Uniform uniform = AppManager.Instance.Configuration.Uniforms.GetByID(uniformId);
    if (uniform != null) {
      _uniform = uniform;
      if(uniformTypeLabel != null) {
        uniformTypeLabel.text = Strings.GetString(uniform.Type);
      }
    }

    // With one owned uniform or none, only getMoreRoot shows. With two or more, getMoreRoot is
    // hidden, ownedRoot marks the active uniform and activeRoot shows for any other owned one.
    bool showGetMore = (AppManager.Instance.UserData.UniformsOwned.Items.Count > 1) ? true : false;

    if (showGetMore) {
      if (uniform != null) {
        if (uniformTypeLabel != null) {
          uniformTypeLabel.text = Strings.GetString(uniform.Type);
        }

        // If the uniform was not found in configuration, this branch is skipped and no panel
        // changes.
        bool activeUniform = AppManager.Instance.UserData.ActiveUniformID.Equals(uniformId);
        if (activeUniform) {
          if (ownedRoot != null) {
            ownedRoot.SetActive(true);
          }

          if (getMoreRoot != null) {
            getMoreRoot.SetActive(false);
          }

          if (activeRoot != null) {
            activeRoot.SetActive(false);
          }
        } else {
          if (ownedRoot != null) {
            ownedRoot.SetActive(false);
          }

          if (getMoreRoot != null) {
            getMoreRoot.SetActive(false);
          }

          if (activeRoot != null) {
            activeRoot.SetActive(true);
          }
        }
      }
    } else {
      if (ownedRoot != null) {
        ownedRoot.SetActive(false);
      }

      if (getMoreRoot != null) {
        getMoreRoot.SetActive(true);
      }

      if (activeRoot != null) {
        activeRoot.SetActive(false);
      }
    }
  }
  #endregion

}
