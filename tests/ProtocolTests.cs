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

        Assert.Equal(1200, (int)to.HPMax);
        Assert.Equal(9, (int)to.RotationSpeed);
        Assert.Equal(50, (int)to.Damage);
        Assert.Equal(3, (int)to.MoveSpeed);
    }

    [Fact]
    public void RedPointIsSetByItsBitOfTheMask()
    {
        RedPointInfo info = new RedPointInfo { mask = 1ul << (int)RedPoint.RP_Task };
        Assert.True(info.CheckRedPoint(RedPoint.RP_Task));
        Assert.False(info.CheckRedPoint(RedPoint.RP_None));
        Assert.False(new RedPointInfo().CheckRedPoint(RedPoint.RP_Task));
    }

    [Fact]
    public void HexStringsRoundTripBytes()
    {
        byte[] bytes = { 0x00, 0x7f, 0xab, 0xff };
        Assert.Equal("007fabff", bytes.ToHexString());
        Assert.Equal(bytes, "007FABFF".ToHexBytes());
        Assert.Equal(string.Empty, new byte[0].ToHexString());
        Assert.Empty(string.Empty.ToHexBytes());
        Assert.Null(((byte[])null).ToHexString());
        Assert.Null(((string)null).ToHexBytes());
    }

    [Fact]
    public void PlayerDataCopiesByProtobufWithoutItsTableRows()
    {
        PlayerData data = new PlayerData { Accid = 10001, Name = "tester", TotalKill = 12, SelectHero = 1003 };
        data.Attrib.Gold = 500;
        data.Packages.BackPack.Items[1] = new Item { Key = 1, BaseID = 2001, Number = 1 };
        data.Packages.BackPack.Items[1].Attrib.Equiped = 1;
        data.Packages.BackPack.Items[1].ItemBase = new ItemBase { ID = 2001 };

        PlayerData copy = GlobalScript.DeepCopy(data);
        Assert.NotSame(data, copy);
        Assert.Equal("tester", copy.Name);
        Assert.Equal(12, copy.TotalKill);
        Assert.Equal(1003, copy.SelectHero);
        Assert.Equal("500", copy.Attrib.Gold.ToString());
        Item item = copy.Packages.BackPack.FindItem(1);
        Assert.NotSame(data.Packages.BackPack.FindItem(1), item);
        Assert.True(item.Attrib.PlayerEquiped);
        // The table row is not part of the message: the copy needs its own Init.
        Assert.Null(item.ItemBase);

        PlayerData read = GlobalScript.Deserialize<PlayerData>(GlobalScript.Serialize(data));
        Assert.Equal(10001u, read.Accid);
        Assert.Equal(2001, read.Packages.BackPack.FindItem(1).BaseID);
    }

    [Fact]
    public void ResponseParsesItsBytesOrGivesDefault()
    {
        Response response = new Response { bin = GlobalScript.Serialize(new LoginReply { accid = 7, token = "t", server_time = 1234 }) };
        LoginReply reply = response.Parse<LoginReply>();
        Assert.Equal(7u, reply.accid);
        Assert.Equal("t", reply.token);
        Assert.Equal(1234L, reply.server_time);

        Assert.Null(new Response().Parse<LoginReply>());
    }
}
