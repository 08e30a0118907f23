/*
 * Creates a group of sound filters, returned as one sequence.
 */
using System.Collections.Generic;

namespace Zenmetor.SoundManager.Internals
{
	public interface ISoundFilterConfigurationContainer
	{
		IEnumerable<ISoundFilter> CreateFilters();
	}
}
