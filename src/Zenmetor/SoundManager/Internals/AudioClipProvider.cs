/*
 * Keeps serialized asset paths for one or more clips and loads them through an IResourceLoader
 * into a non-serialized cache. It then returns either the first clip or a randomly picked one.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
[System.Serializable]
public class AudioClipWrapper : IAudioClipWrapper
{
    public string assetPath;

    public AudioClipWrapper()
    {
    }

    public string AssetPath
    {
        get { return assetPath; }
        set { assetPath = value; }
    }
}

[System.Serializable]
public class AudioClipProvider{
	public AudioClipWrapper[] clips;
	
	public bool isRandom;
	
	// We don't want this to be serialized between part of the data
	[System.NonSerialized]
	AudioClip[] _clips;
	
	public AudioClipProvider()
	{
	}
	
	public void LoadClips(IResourceLoader loader)
	{
		// Loads only once; ReleaseResources clears the cache so that the next call reloads.
		if(_clips==null)
		{
			_clips = new AudioClip[clips.Length];
			for(int i=0;i<clips.Length;i++)
			{
				_clips[i] = loader.Load(clips[i].assetPath, typeof(AudioClip)) as AudioClip;
			}
		}
	}
	
	public void ReleaseResources()
	{
		_clips = null;
	}
	
	public AudioClip GetClip()
	{
		if(isRandom)
		{
			// Integer Random.Range excludes the upper bound, so with 3 clips idx is 0, 1 or 2.
			int idx = Random.Range(0,_clips.Length);
			return _clips[idx];
		}
		else
		{
			return _clips[0];
		}
	}
}
}
