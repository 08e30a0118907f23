/*
 * Loads portraits for the tutorial roster's QB, RB, WR1 and WR2 entries and keeps each texture
 * with its image name in public fields. Each Load coroutine looks up the player by the ID in the
 * tutorial roster config and starts ImageLoader.LoadPlayerImage with a callback for that entry. It
 * then waits for that coroutine, and the callback writes the matching pair of fields.
 */
using GameServer;
using System;
using System.Collections;
using UnityEngine;

public class TutorialPhotoManager : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps Unity from saving these fields or showing them in the Inspector. They
    /// are filled only at runtime by the callbacks and keep their initial values until then.
    /// </summary>
    [NonSerialized]
    public Texture2D QBPhoto = null;
    [NonSerialized]
    public string QBPhotoName;
    [NonSerialized]
    public Texture2D RBPhoto = null;
    [NonSerialized]
    public string RBPhotoName;
    [NonSerialized]
    public Texture2D WR1Photo = null;
    [NonSerialized]
    public string WR1PhotoName;
    [NonSerialized]
    public Texture2D WR2Photo = null;
    [NonSerialized]
    public string WR2PhotoName;

    /// <summary>
    /// The four loaders are independent, so several can run at once on this component. A caller can
    /// yield on one and then read its pair of fields.
    /// </summary>
    public IEnumerator LoadQBPhoto()
    {
        PlayerData qb = AppManager.Instance.PlayerDataList.getByID(AppManager.Instance.Configuration.TutorialUserData.RosterData.QB);
        yield return StartCoroutine(ImageLoader.LoadPlayerImage(qb, QBImageLoadCallback));
    }

    public IEnumerator LoadRBPhoto()
    {
        PlayerData rb = AppManager.Instance.PlayerDataList.getByID(AppManager.Instance.Configuration.TutorialUserData.RosterData.RB);
        yield return StartCoroutine(ImageLoader.LoadPlayerImage(rb, RBImageLoadCallback));
    }

    public IEnumerator LoadWR1Photo()
    {
        PlayerData wr1 = AppManager.Instance.PlayerDataList.getByID(AppManager.Instance.Configuration.TutorialUserData.RosterData.WR1);
        yield return StartCoroutine(ImageLoader.LoadPlayerImage(wr1, WR1ImageLoadCallback));
    }

    public IEnumerator LoadWR2Photo()
    {
        PlayerData wr2 = AppManager.Instance.PlayerDataList.getByID(AppManager.Instance.Configuration.TutorialUserData.RosterData.WR2);
        yield return StartCoroutine(ImageLoader.LoadPlayerImage(wr2, WR2ImageLoadCallback));
    }

    private void QBImageLoadCallback(Texture2D texture, string imageName)
    {
        QBPhoto = texture;
        QBPhotoName = imageName;
    }

    private void RBImageLoadCallback(Texture2D texture, string imageName)
    {
        RBPhoto = texture;
        RBPhotoName = imageName;
    }

    private void WR1ImageLoadCallback(Texture2D texture, string imageName)
    {
        WR1Photo = texture;
        WR1PhotoName = imageName;
    }

    private void WR2ImageLoadCallback(Texture2D texture, string imageName)
    {
        WR2Photo = texture;
        WR2PhotoName = imageName;
    }
}
