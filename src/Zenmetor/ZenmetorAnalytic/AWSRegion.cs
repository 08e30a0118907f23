/*
 * Service regions sent natively as ordinals, so member order matters.
 */
namespace Zenmetor.ZenmetorAnalytic {

	public enum AWSRegion {
		Unknown,
		USEast1,
		USWest1,
		USWest2,
		EUWest1,
		EUCentral1,
		APSoutheast1,
		APNortheast1,
		APSoutheast2,
		SAEast1,
		CNNorth1,
		USGovWest1
	}

} //end namespace
