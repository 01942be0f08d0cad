/*
 * Groups a PrimaryValue and a SecondaryValue together in one value type.
 */
using System.Windows;
namespace PairModels
{
	internal struct ValuePair
	{
		public PrimaryValue Primary;

		public SecondaryValue Secondary;
	}
}
