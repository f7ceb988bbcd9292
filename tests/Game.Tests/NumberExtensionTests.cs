using Xunit;
using ZennoVik;

public class NumberExtensionTests
{
	[Fact]
	public void ToOctetStringGroupsDigitsFromTheRightWithoutPadding()
	{
		Assert.Equal("1.23.45", 12345.ToOctetString());
		Assert.Equal("1.2.3", 10203.ToOctetString());
		Assert.Equal("", 0.ToOctetString());
		Assert.Equal("12-345", 12345.ToOctetString("-", 3));
	}
}
