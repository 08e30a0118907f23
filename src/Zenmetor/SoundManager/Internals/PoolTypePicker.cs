/*
 * Serialized choice between a unique pool of a given size and a shared pool named by ID, plus an
 * interruptible flag passed on when a unique pool is requested.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
[System.Serializable]
public class PoolTypePicker
{
	[BoolToEnumAttribute("Unique Pool", "Shared Pool", "Audio Pool Type")]
	public bool useUniquePool = true;
    public bool isInterruptable = true;
	public string sharedPoolID = "Default";
	public int uniquePoolSize = 1;
}
}
