using System;

namespace Valrovex.PelritixLib
{
	/// <summary>
	/// InitialSetupCompleted equals 63, the six step bits Name through AutoAnswers all set.
	/// </summary>
	[Flags]
 	public enum StepStoreValid
	{
		none = 0,
		Name = 0x1,
		Details = 0x2,
		Shipping = 0x4,
		Returns = 0x8,
		Payments = 0x10,
		AutoAnswers = 0x20,
		InitialSetupCompleted = 63,
		// The names the setup screens use for the same steps.
		STORENAME = Name, STOREDET = Details, SHIPPING = Shipping, RETURN = Returns, PAYPAL = Payments, AUTOANSWER = AutoAnswers,
		ALL = InitialSetupCompleted, SE_ALL = InitialSetupCompleted, AllMandatory = InitialSetupCompleted
	}
}
