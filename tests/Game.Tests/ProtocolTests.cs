/*
 * Serialization tests for IDL types over a Packet. The first test writes a double list, a list of
 * dates and a fixed-size byte block into one packet, then reads them back in the same order from a
 * copy of its bytes and compares field by field. The second writes a single date and lets
 * ProtocolBroker rebuild it from the bytes alone, which needs the type's factory registered first.
 * Date fills every field so that one differing field makes Compare fail.
 */
using IDL;
using ReaL;
using Xunit;

public class ProtocolTests
{
    static SystemDateTime Date(short year, short millisecond)
    {
        // Only the year and milliseconds vary. Values such as year -1 or 32767 ms are not
        // calendar-valid, which shows the fields are stored as raw shorts.
        return new SystemDateTime { wYear = year, wMonth = 12, wDayOfWeek = 0, wDay = 13, wHour = 22, wMinute = 9, wSecond = 58, wMilliseconds = millisecond };
    }

    [Fact]
    public void SequencesGoThroughOnePacketAndCompareEqual()
    {
        DoubleList doubles = new DoubleList();
        // 1e300 and the fractions check that doubles keep their full range and exact bits.
        doubles.elementVector.AddRange(new[] { 1.5, -2.25, 1e300 });
        SystemDateTimeList dates = new SystemDateTimeList();
        dates.elementVector.Add(Date(2026, 7));
        dates.elementVector.Add(Date(-1, short.MaxValue));
        VarBinary binary = new VarBinary();
        binary.elementVector[0] = 1;
        // Setting the first and last bytes checks the whole fixed-length block, from index 0 to
        // size - 1.
        binary.elementVector[VarBinary.size - 1] = 255;

        Packet packet = new Packet();
        DoubleList.Write(packet, doubles);
        SystemDateTimeList.Write(packet, dates);
        VarBinary.Write(packet, binary);

        // The reads share one cursor in the packet, so they must come in the same order as the
        // writes.
        Packet received = new Packet(packet.ToArray());
        DoubleList doublesBack = new DoubleList();
        SystemDateTimeList datesBack = new SystemDateTimeList();
        VarBinary binaryBack = new VarBinary();
        DoubleList.Read(received, ref doublesBack);
        SystemDateTimeList.Read(received, ref datesBack);
        VarBinary.Read(received, ref binaryBack);
        Assert.True(doubles.Compare(doublesBack));
        Assert.True(dates.Compare(datesBack));
        Assert.True(binary.Compare(binaryBack));
        // A list compared with an empty one is unequal, so Compare also checks length.
        Assert.False(dates.Compare(new SystemDateTimeList()));
    }

    [Fact]
    public void SystemDateTimeComesBackThroughTheBroker()
    {
        // Registers the factory so that ProtocolBroker.Read can create a SystemDateTime from the
        // type written in the packet.
        SystemDateTime.Factory.Init();
        SystemDateTime sent = SystemDateTime.CreateInstance();
        sent.CopyFrom(Date(2026, 500));
        Packet packet = new Packet();
        sent.WritePacket(packet);

        Protocol received = ProtocolBroker.Read(new Packet(packet.ToArray()));
        SystemDateTime date = Assert.IsType<SystemDateTime>(received);
        // The broker returns a new instance that is equal in every field but is not the sent
        // object.
        Assert.NotSame(sent, date);
        Assert.Equal("IDL.SystemDateTime", date.repository_id());
        Assert.True(sent.Compare(date));
    }
}
