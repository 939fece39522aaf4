/*
 * Checks IsPdf: the marker counts after a leading line break, but not behind another signature,
 * when cut short, or when pushed past the first 1024 bytes.
 */
using System.Text;
using Partage.Helpers;

namespace Partage.Tests.Helpers;

public class ByteUtilsTests
{
    [Fact]
    public void IsPdf_reconnait_le_marqueur_pdf_dans_le_premier_kilo_octet()
    {
        Assert.True(Encoding.ASCII.GetBytes("\r\n%PDF-1.7 contenu").IsPdf());
        Assert.False(Encoding.ASCII.GetBytes("PK\u0003\u0004 une archive").IsPdf());
        Assert.False(new byte[] { 0x25, 0x50, 0x44 }.IsPdf());
        Assert.False(Encoding.ASCII.GetBytes(new string(' ', 1024) + "%PDF").IsPdf());
    }
}
