using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a player's photo, named by PlayerData.ImageName(). The photos are not shipped with the
/// game and there is no photo server here, so each load yields a frame, as a download would, and
/// then hands over a new blank texture of that name. Every load makes its own texture: the receiver
/// owns it and destroys it when done.
/// </summary>
public static class ImageLoader
{
    /// <summary>
    /// Calls callback with the texture and the image name it was loaded for, so a receiver that has
    /// moved on to another player can tell a late answer apart.
    /// </summary>
    public static IEnumerator LoadPlayerImage(PlayerData player, Action<Texture2D, string> callback)
    {
        string imageName = player.ImageName();
        yield return null;
        Texture2D texture = new Texture2D();
        texture.name = imageName;
        if (callback != null)
        {
            callback(texture, imageName);
        }
    }

    /// <summary>
    /// Shows the photo on target once it has loaded.
    /// </summary>
    public static IEnumerator LoadPlayerImage(PlayerData player, UITexture target)
    {
        return LoadPlayerImage(player, (Texture2D texture, string imageName) =>
        {
            if (target != null)
            {
                target.mainTexture = texture;
            }
        });
    }
}
