/*
 * Checks pure rules without running frames: how the server asset-version string picks the current
 * version and the download target, how bundle paths are built, that zip extraction keeps entries
 * inside the target folder, and the Korea store product-code and buy-id lookups.
 */
using System.IO;
using System.IO.Compression;
using Assets.Plugins;
using Assets.Plugins.SDKManager;
using Xunit;

public class RuleTests
{
    public RuleTests()
    {
        Host.Begin();
    }

    [Fact]
    public void ServerVersionRanges_PickTheTargetDownloadVersion()
    {
        // The first item is the current version. Each later a-b range maps a local version inside
        // it to the range start: 1.0.2 lies in 1.0.0-1.0.3, so the target is 1.0.0, while 0.9.9
        // matches no range and comes back unchanged.
        string serverAssetVersion = "1.0.5,1.0.0-1.0.3,1.0.4-1.0.4";
        Assert.Equal("1.0.5", ClientUpdate.GetVersion(serverAssetVersion));
        Assert.Equal("1.0.0", ClientUpdate.GetTargetDownloadVersion("1.0.2", serverAssetVersion));
        Assert.Equal("1.0.4", ClientUpdate.GetTargetDownloadVersion("1.0.4", serverAssetVersion));
        Assert.Equal("0.9.9", ClientUpdate.GetTargetDownloadVersion("0.9.9", serverAssetVersion));
        // Version parts compare as numbers, not as text, so 1.0.10 falls inside 1.0.9-1.0.11.
        Assert.Equal("1.0.9", ClientUpdate.GetTargetDownloadVersion("1.0.10", "1.0.12,1.0.9-1.0.11"));
        Assert.Equal("Android/Version.assetbundle", ClientUpdate.GetVersionName("Version.assetbundle", null));
        Assert.Equal("Android/1_0_5/StreamingAssets/Version.assetbundle", ClientUpdate.GetVersionName("Version.assetbundle", "1_0_5"));
    }

    [Fact]
    public void DecompressToDirectory_UnpacksAndSkipsEntriesOutsideTheTarget()
    {
        string folder = Path.Combine(Host.Persistent, "zip");
        string target = Path.Combine(folder, "target");
        MemoryStream zip = new MemoryStream();
        using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("Code/a.txt").Open())) writer.Write("inside");
            // This entry's path climbs out of the target folder and would land beside it;
            // extraction is expected to drop it.
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("../outside.txt").Open())) writer.Write("outside");
        }
        zip.Position = 0;

        zip.DecompressToDirectory(target);

        Assert.Equal("inside", File.ReadAllText(Path.Combine(target, "Code", "a.txt")));
        Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
    }

    [Theory]
    [InlineData("google_KR", "550", "000003")]
    [InlineData("Nstore_KR", "550", "1000010378")]
    [InlineData("Tstore_KR", "550", "0910020796")]
    [InlineData("google_kr", "550", "")]
    [InlineData("Tstore_KR", "551", "")]
    public void KoreaStores_GiveTheirProductCodes(string store, string id, string code)
    {
        Assert.Equal(code, KoreaPlatformRechargeUtil.GetDifferentPlatfromToRechage(store, id));
    }

    [Fact]
    public void KoreaBuyIds_AreTheSameForBothStores()
    {
        Assert.Equal("25", KoreaPlatformRechargeUtil.SetNStoreBuyId("550"));
        Assert.Equal("28", KoreaPlatformRechargeUtil.SetTStoreBuyId("5500"));
        Assert.Equal("", KoreaPlatformRechargeUtil.SetNStoreBuyId("1"));
    }
}
