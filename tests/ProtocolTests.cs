/*
 * Checks two small helpers in isolation: UnitAttrib.Update, which copies from another UnitAttrib
 * only the attributes whose bit is set in a mask, and the byte and hex string extensions,
 * including empty and null input.
 */
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void UnitAttribUpdateCopiesOnlyTheMaskedAttributes()
    {
        UnitAttrib from = new UnitAttrib { HPMax = 1200, Damage = 80, MoveSpeed = 5, RotationSpeed = 9 };
        UnitAttrib to = new UnitAttrib { HPMax = 1000, Damage = 50, MoveSpeed = 3, RotationSpeed = 7 };

        // Bit 0 (EA_None) names no attribute: it is logged and skipped.
        to.Update(1u | (1u << (int)EAttribute.EA_HPMax) | (1u << (int)EAttribute.EA_RotationSpeed), from);

        // HPMax and RotationSpeed come from the source; Damage and MoveSpeed are not in the mask
        // and keep their own values.
        Assert.Equal(1200, (int)to.HPMax);
        Assert.Equal(9, (int)to.RotationSpeed);
        Assert.Equal(50, (int)to.Damage);
        Assert.Equal(3, (int)to.MoveSpeed);
    }

    [Fact]
    public void HexStringsRoundTripBytes()
    {
        byte[] bytes = { 0x00, 0x7f, 0xab, 0xff };
        Assert.Equal("007fabff", bytes.ToHexString());
        // Output is lowercase, but parsing accepts uppercase.
        Assert.Equal(bytes, "007FABFF".ToHexBytes());
        Assert.Equal(string.Empty, new byte[0].ToHexString());
        Assert.Empty(string.Empty.ToHexBytes());
        Assert.Null(((byte[])null).ToHexString());
        Assert.Null(((string)null).ToHexBytes());
    }
}
