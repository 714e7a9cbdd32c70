/*
 * Tests platform-facing behaviour in the player scene that SceneTest builds: gaze clicks, login
 * and saved users, music messages, wind on the spring bones, XML settings and the native calls
 * made on each platform. The static port field starts one background sign-in server for the class,
 * and login tests point HttpClient.DefaultProxy at it, or at a free port where nothing listens so
 * that the request fails. Native output is captured with SceneTest.Native, and a test switches
 * platforms by setting Application.platform, which the base constructor resets before each test.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using SYVIRO;
using UnityChan;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlatformTests : SceneTest
{
    /// <summary>
    /// The static initializer runs StartSignIn once, so every test in the class shares one server
    /// and its port.
    /// </summary>
    static readonly int port = StartSignIn();

    /// <summary>
    /// Binding to port 0 lets the OS choose an unused port, which is read back before the listener
    /// is released.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int free = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    static int StartSignIn()
    {
        int free = FreePort();
        // The server thread is a background thread, so it does not keep the test process alive;
        // the second argument is the credential pair that the login tests use.
        new Thread(() => LoginServer.Main(new[] { free.ToString(), "ann=secret" })) { IsBackground = true }.Start();
        // Polls up to 50 times at 100 ms, about five seconds in all, until a connection succeeds;
        // if none does, the port is still returned and the login assertions fail.
        for (int i = 0; i < 50; i++)
        {
            try
            {
                new TcpClient("127.0.0.1", free).Close();
                break;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        return free;
    }

    static void Proxy(int at) { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + at); }

    [Fact]
    public void GazeClicksATriggerAfterItsTimesAndAbsorbsProps()
    {
        // The wait indicator shows after 1.5 s of gaze, and 0.1 s of looking away hides it again.
        Play("gaze Canvas/play_btn", "run 1.5");
        Assert.True(Player.Find("MainCamera/GvrReticlePointer/wait").activeInHierarchy);
        Play("gaze none", "run 0.1");
        Assert.False(Player.Find("MainCamera/GvrReticlePointer/wait").activeInHierarchy);
        // After 2.9 s of renewed gaze the button is still shown; 0.3 s more, 3.2 s in all, clicks
        // it.
        Play("gaze Canvas/play_btn", "run 2.9");
        Assert.True(Player.Find("Canvas/play_btn").activeInHierarchy);
        Play("run 0.3");
        Assert.False(Player.Find("Canvas/play_btn").activeInHierarchy);
        Assert.Contains("play 一起玩游戏", output.ToString());
        Play("gaze none", "run 3");
        // Places a star in the prop pool at z 30, so the gaze at 61 can reach it.
        Transform star = Place((HamperType)4, InTheColumn.One, 30, GameManager.PropPools);
        Play("gaze GameManager/prop/star", "run 0.02");
        Assert.True(star.GetComponent<Prop>().isAbsorb);
        int clicks = 0;
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        entry.callback.AddListener(e => clicks++);
        Player.Find("Canvas/back").AddComponent<EventTrigger>().triggers.Add(entry);
        // Six seconds of steady gaze must give exactly two clicks on the added trigger.
        Play("gaze Canvas/back", "run 6");
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void LoginSavesTheUserAndHidesTheWindowOrSaysWhyNot()
    {
        Proxy(port);
        // The name is typed as "Ann", but the saved file holds "ann".
        Play("type Canvas/loginWindow/userName Ann", "type Canvas/loginWindow/pass wrong", "ui Canvas/loginWindow/login", "run 0.1");
        Assert.Contains("Login failed", output.ToString());
        Assert.False(File.Exists(data + "/user.json"));
        Play("type Canvas/loginWindow/pass secret", "ui Canvas/loginWindow/login", "run 0.1");
        Assert.Contains("Login successful,Enter the game", output.ToString());
        Assert.False(Player.Find("Canvas/loginWindow").activeSelf);
        Assert.Equal("{\"login\":\"ann\",\"ann\":\"secret\"}", File.ReadAllText(data + "/user.json"));
        // The saved file must be readable and writable by its owner only.
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(data + "/user.json"));
        // A fresh free port has no listener, so the request fails and the game shows its network
        // message.
        Proxy(FreePort());
        Play("send User Login {\"userName\":\"ann\",\"password\":\"secret\"}", "run 0.1");
        Assert.Contains("showmessage(Please keep clear of the network.)", output.ToString());
    }

    [Fact]
    public void ASavedUserLogsInAtStartAndTheAndroidSideLogsInOrRegisters()
    {
        Proxy(port);
        // The file is written before the User copy is instantiated, so that the copy's start-up
        // finds the saved login.
        File.WriteAllText(data + "/user.json", "{\"login\":\"ann\",\"ann\":\"secret\"}");
        Object.Instantiate(Player.Find("User"));
        Play("run 0.1");
        Assert.Contains("Login successful", output.ToString());
        Assert.False(Player.Find("Canvas/loginWindow").activeSelf);
        Player.Find("Canvas/loginWindow").SetActive(true);
        Play("send User Login {\"userName\":\"Ann\",\"password\":\"nope\"}", "run 0.1");
        Assert.Contains("Login failed", output.ToString());
        Assert.Contains("RenveriaSDK.loadWebView()", Play("ui Canvas/loginWindow/register"));
    }

    [Fact]
    public void MusicStarterPausesThenPlaysAndStopsOnItsMessages()
    {
        // The pause is printed while the scene is built, before any message is sent.
        Assert.Contains("[sound] pause unitychan_theme", output.ToString());
        Play("send MusicStarter OnCallMusicPlay play", "send MusicStarter OnCallMusicPlay stop");
        // Removing "\r" keeps the comparison independent of line endings.
        Assert.EndsWith("[sound] play unitychan_theme\n[sound] stop unitychan_theme\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void RandomWindBlowsOnTheSpringBonesUntilItsToggleIsClicked()
    {
        SpringBone bone = Player.Find("unitychan_hair/bone0").GetComponent<SpringBone>();
        Play("run 0.5");
        float first = bone.springForce.x;
        Play("run 0.5");
        Assert.NotEqual(first, bone.springForce.x);
        Assert.InRange(first, 0, 0.005f);
        // A click at screen point 20, 25 hits the wind toggle.
        Play("click 20 25", "run 0.1");
        Assert.Equal(0, bone.springForce.x);
    }

    [Fact]
    public void BleInteractiveKeepsItsObjectAcrossLoads()
    {
        Assert.Contains(Player.Find("BLEInteractive"), Engine.kept);
    }

    [Fact]
    public void XmlSettingsAreWrittenWithDefaultsOrLoaded()
    {
        string path = Path.Combine(data, "settings.xml");
        var xml = new XMLData(path).XML;
        // The temp data directory starts empty, so the eight default nodes come from a file that
        // was just written.
        Assert.Equal(8, xml.DocumentElement.ChildNodes.Count);
        Assert.Equal("2", File.Exists(path) ? xml.SelectSingleNode("/Data/SpeedFactor/@Properties").Value : null);
        // Replaces the file, which must then be loaded as written instead of being reset to
        // defaults.
        File.WriteAllText(path, "<Data><Speed Properties=\"5\" /></Data>");
        Assert.Equal("5", new XMLData(path).XML.SelectSingleNode("/Data/Speed/@Properties").Value);
    }

    /// <summary>
    /// The call order here matches the expected output at 157.
    /// </summary>
    static void CallAll()
    {
        IPhoneCall.CheckUpdate();
        IPhoneCall.IPush("u");
        IPhoneCall.InitLoadView();
        IPhoneCall.RegisterView();
        IPhoneCall.ActivityView("a");
        IPhoneCall.StopActivityView();
        IPhoneCall.SeccessView("m");
    }

    [Fact]
    public void IPhoneCallReachesTheNativeSideOnlyOnIPhone()
    {
        // On the default Android platform, none of these calls reaches native standard output.
        Assert.Equal("", Native(CallAll));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal("[ios] _CheckUpdate()\n[ios] _IPush(u)\n[ios] _initLoadView()\n[ios] _RegisterView()\n[ios] _ActivityView(a)\n[ios] _StopActivityView()\n[ios] _SeccessView(m)\n", Native(CallAll));
    }

    [Fact]
    public void SyviroLoginStartsTheNativeLoginOnAndroidAndIPhone()
    {
        // This init line is printed while the base constructor builds the scene.
        Assert.Contains("[android] com.norlarel.www.bkklogin.BkkLogin.init(com.unity3d.player.UnityPlayer.currentActivity)", output.ToString());
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal("[ios] _UnityIntoLoginView()\n", Native(() => new GameObject("ios").AddComponent<SyviroLogin>()));
        SyviroUser.user = null;
        Application.platform = RuntimePlatform.WindowsEditor;
        // In the editor, a new SyviroLogin leaves SyviroUser.user null.
        new GameObject("editor").AddComponent<SyviroLogin>();
        Assert.Null(SyviroUser.user);
    }

    [Fact]
    public void GetUserInfoPrintsTheNativeLoginsFileOrThatNoneIsThere()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        SyviroUser.user = new SyviroUser();
        SyviroUser.user.GetUserInfo();
        Assert.Contains("用户信息不存在", output.ToString());
        // The test writes the file into the persistent data directory set by the base constructor.
        File.WriteAllText(Path.Combine(data, "userInfo.plist"), "name=ann");
        SyviroUser.user.GetUserInfo();
        Assert.Contains("用户信息为name=ann", output.ToString());
    }
}
