/*
 * Lists the gender values, with Unknown first as the zero default.
 */
namespace GoogleMobileAds.Api {

  public enum Gender {

    Unknown,

    Male,

    Female
  }
}
