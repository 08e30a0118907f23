using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a player's photo, named by PlayerData.ImageName(), through the engine's WWW. Every load
/// makes its own texture: the receiver owns it and destroys it when done.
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
        WWW www = new WWW(imageName);
        yield return www;
        Texture2D texture = www.texture;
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
