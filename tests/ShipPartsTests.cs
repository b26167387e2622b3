/*
 * Tests the game's ship components without any game scene. Play registers the input names, adds a
 * scene named "Parts" that the given action builds, starts it with a fresh temporary prefs file
 * and runs it for the seconds given. The builders store their objects in outer locals, so the test
 * can move, push and inspect them between further Host.Run calls. Ship makes the shared shape of a
 * body, a life and a main hull detector. The capture test uses a Session instead.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own ship parts on which the battle rests: damage into a ship's life, docked modules,
/// warheads, and screenshots (G3). Each test builds the few objects it needs as a scene would.
/// </summary>
public class ShipPartsTests
{
    /// <summary>
    /// Each call starts the host anew with its own prefs path, so no prefs carry over from one test
    /// to the next.
    /// </summary>
    private static void Play(Action build, float seconds)
    {
        Host.DefineInput(Player.Commands.Buttons, Player.Commands.Axes);
        Host.AddScene("Parts", build);
        Host.Start("Parts", Path.Combine(Path.GetTempPath(), "parts-" + Guid.NewGuid().ToString("N") + ".txt"));
        Host.Run(seconds);
    }

    // A root with its body and life, and the hull collider with its detector below it.
    private static GameObject Ship(string name, Vector3 position, Vector3 velocity)
    {
        GameObject root = new GameObject(name);
        // The root stays inactive while its components are added and set, so Unity does not run
        // their Awake before the fields hold these values.
        root.SetActive(false);
        root.transform.position = position;
        Rigidbody body = root.AddComponent<Rigidbody>();
        body.mass = 2;
        LifeManager life = root.AddComponent<LifeManager>();
        life.itsMaxLife = 100;
        life.itsMaxRepair = 1;
        life.itsCriticalRate = 0.1f;
        GameObject hull = new GameObject("Hull");
        hull.transform.parent = root.transform;
        hull.transform.localPosition = Vector3.zero;
        hull.AddComponent<SphereCollider>().radius = 1;
        DamageDetector detector = hull.AddComponent<DamageDetector>();
        // The hull is the main body detector, with a defence of 1 for all three damage kinds.
        detector.isMainBody = true;
        detector.itsImpactDefenceA = detector.itsBlastDefenceA = detector.itsRadiusDefenceA = 1;
        root.SetActive(true);
        // The velocity is set after activation, so the body starts moving only once the ship is
        // live.
        body.velocity = velocity;
        return root;
    }

    private static float Life(GameObject ship)
    {
        return ship.GetComponent<LifeManager>().GetLifeRate();
    }

    [Fact]
    public void ARamAndAParticleHitTakeLifeThroughTheHullsDetector()
    {
        GameObject target = null, rammer = null, shooter = null;
        Play(() =>
        {
            target = Ship("Target", Vector3.zero, Vector3.zero);
            rammer = Ship("Rammer", new Vector3(-6, 0, 0), new Vector3(10, 0, 0));
            shooter = Ship("Shooter", new Vector3(0, -20, 0), Vector3.zero);
            // The shooter is deactivated again while its gun is attached, for the same reason as
            // in Ship.
            shooter.SetActive(false);
            GameObject gun = new GameObject("FireEmitter");
            gun.transform.parent = shooter.transform;
            gun.transform.localPosition = new Vector3(0, 2, 0);
            ParticleEmitter emitter = gun.AddComponent<ParticleEmitter>();
            // With emit off, the gun fires nothing until Emit is called below.
            emitter.emit = false;
            WorldParticleCollider collider = gun.AddComponent<WorldParticleCollider>();
            collider.sendCollisionMessage = true;
            collider.collisionEnergyLoss = 10;
            gun.AddComponent<RadiusDamage>().itsPower = 6;
            shooter.SetActive(true);
        }, 0.1f);
        // The rammer starts 6 units away at 10 units a second; with two radii of 1, the hulls meet
        // after about 0.4 seconds.
        Host.Run(1);
        // Momentum 10 x 2 against defence 0 / 1 takes 20 of 100 from each side, less what repair
        // gave back since.
        Assert.InRange(Life(target), 0.78f, 0.84f);
        Assert.InRange(Life(rammer), 0.78f, 0.84f);
        // The shooter takes no part in the ram, so its life must still be full.
        Assert.Equal(1, Life(shooter));

        ParticleEmitter gunEmitter = shooter.transform.Find("FireEmitter").GetComponent<ParticleEmitter>();
        // The rammer is moved away and the target stopped, so the next loss of life comes from the
        // particle alone.
        rammer.transform.position = new Vector3(50, 0, 0);
        target.GetComponent<Rigidbody>().velocity = Vector3.zero;
        float before = Life(target);
        Vector3 aim = (target.transform.position - gunEmitter.transform.position).normalized;
        // Sends one particle at speed 40 toward the target, with size 1 and energy 2; it covers
        // the 18 units to the hull in well under its lifetime.
        gunEmitter.Emit(gunEmitter.transform.position, aim * 40, 1, 2, Color.white);
        Host.Run(1);
        // The loss should match RadiusDamage's power of 6 out of a maximum life of 100, about
        // 0.06, with a small margin either way.
        Assert.InRange(before - Life(target), 0.05f, 0.07f);
    }

    [Fact]
    public void ADockedModuleMovesWithItsParentUntilDockOff()
    {
        GameObject mother = null, module = null;
        Play(() =>
        {
            mother = Ship("Mother", Vector3.zero, Vector3.zero);
            mother.SetActive(false);
            module = new GameObject("Module");
            module.transform.parent = mother.transform;
            // The module sits 3 units along x from the mother, and that offset must hold while
            // they are docked.
            module.transform.localPosition = new Vector3(3, 0, 0);
            module.AddComponent<Rigidbody>();
            module.AddComponent<DockingController>();
            mother.SetActive(true);
        }, 0.1f);
        mother.GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 0);
        Host.Run(1);
        Assert.Equal(mother.transform.position.y, module.transform.position.y, 2);
        Assert.Equal(3, module.transform.position.x - mother.transform.position.x, 2);

        // After DockOff the module is unparented, so it keeps its own position while the mother
        // moves off at 20.
        module.GetComponent<DockingController>().DockOff();
        Host.Run(0.1f);
        float left = module.transform.position.y;
        mother.GetComponent<Rigidbody>().velocity = new Vector3(0, 20, 0);
        module.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(1);
        Assert.Null(module.transform.parent);
        Assert.Equal(left, module.transform.position.y, 2);
        // In one second at 20 the mother should rise about 20 above where the module stopped, and
        // 15 leaves a margin.
        Assert.True(mother.transform.position.y > left + 15);
    }

    [Fact]
    public void AnUnlockedWarheadGoesOffOnImpactAndItsBlastOutlivesTheCarrier()
    {
        GameObject carrier = null, blast = null;
        WarheadAction warhead = null;
        Play(() =>
        {
            carrier = Ship("Carrier", Vector3.zero, Vector3.zero);
            carrier.SetActive(false);
            GameObject head = new GameObject("Warhead");
            head.transform.parent = carrier.transform;
            warhead = head.AddComponent<WarheadAction>();
            for (int n = 1; n <= 2; n++)
            {
                GameObject fire = new GameObject("FireEmitter" + n);
                fire.transform.parent = head.transform;
                ParticleEmitter emitter = fire.AddComponent<ParticleEmitter>();
                emitter.emit = false;
                emitter.minEmission = emitter.maxEmission = 20;
                fire.AddComponent<ParticleAnimator>();
                fire.AddComponent<ParticleCleaner>();
                // The first emitter is kept so the test can follow the blast after the carrier is
                // gone.
                if (n == 1)
                    blast = fire;
            }
            carrier.SetActive(true);
        }, 0.1f);

        // With the fuse still locked, an impact must leave the carrier in place.
        carrier.transform.BroadcastMessage("ImpactOccurred", SendMessageOptions.DontRequireReceiver);
        Host.Run(0.2f);
        Assert.True(carrier);

        warhead.UnlockFuse();
        carrier.transform.BroadcastMessage("ImpactOccurred", SendMessageOptions.DontRequireReceiver);
        Host.Run(0.2f);
        // Destroyed objects compare false in Unity, so this checks that the carrier is gone and
        // the blast is not.
        Assert.False(carrier);
        Assert.True(blast);
        Assert.Null(blast.transform.parent);
        Assert.True(blast.GetComponent<ParticleEmitter>().particleCount > 0);
        // Four more seconds are expected to be enough for the detached blast to be destroyed.
        Host.Run(4);
        Assert.False(blast);
    }

    [Fact]
    public void CaptureSavesTheAskedNumberOfFramesAsPictures()
    {
        Session s = new Session();
        s.Do("wait 1");
        // The next frames are numbered from this one; a file of the same name from before is
        // told apart by its time.
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        // Capture names its files after frame numbers, so the three expected names start at the
        // current frame; the third must stay unwritten because only two frames are asked for.
        string[] shots = Enumerable.Range(Time.frameCount, 3).Select(n => Path.Combine(desktop, "ScreenShot" + n + ".png")).ToArray();
        // Write times taken beforehand let an older file of the same name be told apart from a new
        // one.
        DateTime[] before = shots.Select(File.GetLastWriteTimeUtc).ToArray();
        global::ScreenCapture.Capture(2);
        s.Do("wait 0.1");
        bool[] written = shots.Select((f, n) => File.GetLastWriteTimeUtc(f) != before[n]).ToArray();
        try
        {
            Assert.Equal(new[] { true, true, false }, written);
            byte[] png = File.ReadAllBytes(shots[0]);
            // A PNG file begins with the byte 0x89 followed by the letters "PNG".
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        }
        finally
        {
            // Only files this test wrote are deleted, so earlier screenshots stay.
            for (int n = 0; n < shots.Length; n++)
                if (written[n])
                    File.Delete(shots[n]);
        }
    }
}
