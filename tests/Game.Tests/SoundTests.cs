/*
 * Checks which sounds play by registering scene builders with Host, loading the scenes, stepping
 * frames and then reading the AudioSource state. The first test follows one music object across
 * menu and battle scenes and the global sound switch. The second test builds a battle scene with
 * background music, two troops, a siren and two effect players, then checks each one's clip,
 * looping, volume and one-shots, and how long the siren lives.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
    public SoundTests() { Host.Reset(); }

    // The menu makes one music object for the run; it plays in the menu scenes only and
    // stops when the sound is switched off.
    [Fact]
    public void OneMusicObjectPlaysInMenuScenesOnly()
    {
        // Both menu scenes use this builder, so every load adds another prefab and keeper; the
        // single-instance check below depends on the scripts removing the extras.
        System.Action menu = () =>
        {
            GameObject music = Host.MarkPrefab(new GameObject("musicPlayer"));
            AudioSource source = music.AddComponent<AudioSource>();
            source.clip = new AudioClip("menuMusic", 120);
            source.loop = true;
            music.AddComponent<musicPlayer>();
            new GameObject("musicPlayerAlwaysAlive").AddComponent<musicPlayerAlwaysAlive>().musicPlayerObject = music;
        };
        Host.RegisterScene("menu-c#", menu);
        Host.RegisterScene("levelSelection-c#", menu);
        Host.LoadScene("menu-c#");
        Host.Step();
        // The source is found as "musicPlayerStatic", not by the prefab's name, and this same
        // reference is checked in every later scene.
        AudioSource played = GameObject.Find("musicPlayerStatic").GetComponent<AudioSource>();
        Assert.True(played.isPlaying);

        // If the music stops on the same held source here, the object outlived the scene change.
        Host.LoadScene("skirmish-01-c#");
        Host.Step();
        Assert.False(played.isPlaying);

        Host.LoadScene("levelSelection-c#");
        Host.Step();
        Assert.True(played.isPlaying);
        Assert.Single(Object.FindObjectsOfType<musicPlayer>());

        // One Step lets the scripts read the static flag before the check.
        musicPlayer.globalSoundPlayFlag = false; // as the HUD's sound button sets it
        Host.Step();
        Assert.False(played.isPlaying);
    }

    // Battle music loops; enemy troops loop their engine at half volume, the player's
    // taunt or loop theirs at full volume; the siren and effect sounds play once, the siren
    // object goes after 7.5 s.
    [Fact]
    public void BattleSoundsPlayOnStart()
    {
        AudioClip battle = new AudioClip("battle", 60), taunt = new AudioClip("taunt", 2), tank = new AudioClip("tank", 3),
            plane = new AudioClip("plane", 3), siren = new AudioClip("siren", 7), boom = new AudioClip("boom", 1);
        AudioSource Add(string name) => new GameObject(name).AddComponent<AudioSource>();
        AudioSource Troop(troopMover.troopSide side, troopMover.troopType type)
        {
            AudioSource s = Add("troop");
            troopMover mover = s.gameObject.AddComponent<troopMover>();
            mover.troopAlliance = side;
            mover.troopAppliance = type;
            // The mover stays disabled so the troop never moves; troopAudioManager only reads its
            // side and type.
            mover.enabled = false;
            troopAudioManager audio = s.gameObject.AddComponent<troopAudioManager>();
            audio.tauntArray = new[] { taunt };
            audio.defaultTankSfx = new[] { tank };
            audio.defaultPlaneSfx = new[] { plane };
            return s;
        }
        AudioSource music = null, enemy = null, player = null, sirenSource = null, fx = null, fx2 = null;
        Host.RegisterScene("skirmish-01-c#", () =>
        {
            music = Add("bgAudio");
            music.gameObject.AddComponent<bgAudioManager>().bgMusicArray = new[] { battle };
            enemy = Troop(troopMover.troopSide.enemy, troopMover.troopType.aerial);
            player = Troop(troopMover.troopSide.player, troopMover.troopType.ground);
            sirenSource = Add("siren");
            sirenSource.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            sirenSource.gameObject.AddComponent<sirenPlaneManager>().sirenSfx = siren;
            fx = Add("fx");
            fx.gameObject.AddComponent<FxSoundPlayer>().sfx = boom;
            fx2 = Add("fx2");
            fx2.gameObject.AddComponent<fxSoundPlayer>().sfx = boom;
        });
        Host.LoadScene("skirmish-01-c#");
        Host.Step();

        Assert.True(music.clip == battle && music.loop && music.isPlaying);
        Assert.True(enemy.clip == plane && enemy.loop && enemy.volume == 0.5f && enemy.isPlaying);
        Assert.True(player.volume == 1 && player.isPlaying);
        // Either outcome passes: a taunt played once, or the tank engine looping.
        Assert.True(player.clip == taunt ? !player.loop : player.clip == tank && player.loop);
        Assert.Equal(new[] { siren }, sirenSource.PlayedOneShots);
        Assert.Equal(new[] { boom }, fx.PlayedOneShots);
        Assert.Equal(new[] { boom }, fx2.PlayedOneShots);
        Assert.Null(fx.clip);

        // Running 7.4 s and then 0.2 s more puts the 7.5 s removal between the two checks.
        Host.Run(7.4f);
        Assert.True(sirenSource.gameObject != null);
        Host.Run(0.2f);
        Assert.True(sirenSource.gameObject == null);
        // Errors thrown during these frames show up only as logged messages, so the log is
        // searched for "Exception".
        Assert.Empty(Debug.messages.FindAll(m => m.Contains("Exception")));
    }
}
