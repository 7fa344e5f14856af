using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

/// <summary>
/// Shows an image from a URL in this object's Image, read from EzImageLoader's cache; an image not
/// cached yet is cached first.
/// </summary>
public class WebImage : MonoBehaviour
{
    private string url;

    public void Load(string url)
    {
        this.url = url;

        if (!this.Show())
        {
            this.StartCoroutine(this.CacheAndShow(url));
        }
    }

    IEnumerator CacheAndShow(string url)
    {
        yield return EzImageLoader.CacheImage(url);

        // A later Load call wins over this one.
        if (url == this.url && !this.Show())
        {
            Debug.LogWarning("WebImage: image not available: " + url);
        }
    }

    /// <summary>
    /// Puts the cached image of url into the Image; false when it is not cached.
    /// </summary>
    private bool Show()
    {
        string file = EzImageLoader.GetCachedFile(this.url);
        if (string.IsNullOrEmpty(file))
        {
            return false;
        }

        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(File.ReadAllBytes(file)))
        {
            Debug.LogWarning("WebImage: not an image: " + file);
            return true;
        }

        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = Path.GetFileNameWithoutExtension(this.url.Split('?')[0]);
        this.GetComponent<Image>().sprite = sprite;
        return true;
    }
}
