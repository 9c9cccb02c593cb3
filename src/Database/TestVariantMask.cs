using System;

namespace BRINOLIO.Database
{
	/// <summary>
	/// The test groups an item is offered to, one bit a group: test variant N is bit N - 1, so A is
	/// 1, B is 2, C is 4 and so on.
	/// </summary>
	[Flags]
	public enum TestVariantMask
	{
		None = 0x0,
		A = 0x1,
		B = 0x2,
		C = 0x4,
		D = 0x8,
		E = 0x10,
		F = 0x20,
	}
}
