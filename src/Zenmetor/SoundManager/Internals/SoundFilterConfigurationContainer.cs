/*
 * Serializable list of configuration assets; CreateFilters returns one new filter per entry, in
 * list order, and an empty list when the list is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	[Serializable]
	public class SoundFilterConfigurationContainer : ISoundFilterConfigurationContainer
	{
		[SerializeField]
		private List<ScriptableObject> _configurationList;

		public IEnumerable<ISoundFilter> CreateFilters ()
		{
			var result = new List<ISoundFilter>();
			if(_configurationList != null)
			{
				foreach(var item in _configurationList)
				{
					// A non-null entry that does not implement ISoundFilterConfiguration makes
					// this cast throw.
					var filter = (ISoundFilterConfiguration) item;
					result.Add(filter.GetFilter());
				}
			}
			return result;
		}
	}
}
