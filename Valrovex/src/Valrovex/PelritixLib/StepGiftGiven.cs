/*
 * Each step owns one bit; all is 0xFFF, which sets twelve bits and covers every step.
 */
using System;

namespace Valrovex.PelritixLib
{
	[Flags]
	public enum StepGiftGiven
	{
		none = 0,
		Login = 0x1,
		StoreName = 0x2,
		Details = 0x4,
		Shipping = 0x8,
		Returns = 0x10,
		Payments = 0x20,
		AutoAnswers = 0x40,
		all = 0xFFF
	}
}
