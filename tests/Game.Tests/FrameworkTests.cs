/*
 * Exercises the sound manager, PeriodicTrigger and local notification scheduling on EngineHost.
 * The constructor gives each test its own randomly named resource folder, searched first, holding
 * a config with one shared pool of one source, a low pass filter configuration and a clip. Effect
 * adds effect files that all play that clip. Tests Init the manager, play effects and advance
 * frames with EngineHost.Run to see which pooled AudioSource plays, where, with which filter and
 * for how long.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenmetor.PushNotifications;
using Zenmetor.SoundManager;
using Zenmetor.VideoAds.Internal;

public class FrameworkTests : EngineTest
{
    readonly string resources = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());

    public FrameworkTests()
    {
        EngineHost.ResourceFolders.Insert(0, resources);
        // The Default shared pool has size 1, so effects that skip a unique pool all land on one
        // single source.
        Resource("Conf/SoundManager/Config.xml", "<SoundManager><SharedPool ID='Default' Size='1'/></SoundManager>");
        // Its frequency of 800 is what the filter's cutoffFrequency reads back as.
        Resource("Conf/SoundManager/Muffled.json", "{ m_Script: 'LowPassFilterConfiguration', freq: { valueConstant: 800 } }");
        // The clip lasts 1.5, and the tests find a source stopped 46 frames after a play.
        Resource("Sounds/click.json", "{ m_Length: 1.5 }");
    }

    void Resource(string path, string text)
    {
        string file = Path.Combine(resources, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    void Effect(string name, string settings)
    {
        Resource("Conf/SoundManager/" + name + ".json", "{ clip: { clips: [ { assetPath: 'Sounds/click' } ] }, " + settings + " }");
    }

    static AudioSource[] Sources(string pool)
    {
        return GameObject.Find(pool).GetComponentsInChildren<AudioSource>();
    }

    [Fact]
    public void SoundManagerPlaysAConfiguredEffectOnAPooledSourceWithItsFilter()
    {
        // uniquePoolSize 2 builds an object named click with two sources; the first play takes the
        // first source and leaves the second idle.
        Effect("click", "volume: 0.5, concurrencySettings: { uniquePoolSize: 2 }, filters: { _configurationList: [ 'Conf/SoundManager/Muffled' ] }");
        SoundManager.Init();

        SoundManager.Instance.GetEffect("click").Play();

        AudioSource source = Sources("click")[0];
        Assert.True(source.isPlaying);
        Assert.Equal("click", source.clip.name);
        Assert.Equal(0.5f, source.volume);
        Assert.Equal(800f, source.GetComponent<AudioLowPassFilter>().cutoffFrequency);
        Assert.False(Sources("click")[1].isPlaying);
        EngineHost.Run(46);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void ABusyPoolTakesOverASourceOnlyWhenItsEffectIsInterruptable()
    {
        Effect("click", "concurrencySettings: { uniquePoolSize: 2 }");
        Effect("hit", "concurrencySettings: { uniquePoolSize: 2, isInterruptable: false }");
        SoundManager.Init();
        ISoundEffect click = SoundManager.Instance.GetEffect("click");
        ISoundEffect hit = SoundManager.Instance.GetEffect("hit");
        Vector3 a = new Vector3(1, 0, 0), b = new Vector3(2, 0, 0), c = new Vector3(3, 0, 0);

        // Each effect plays three times into a two-source pool. click may interrupt, so its third
        // play takes over the source first used at a, giving c then b. hit may not, so its third
        // play is dropped and a, b remain; once the clips end, hit plays at c.
        foreach (Vector3 at in new[] { a, b, c })
        {
            click.Play(at);
            hit.Play(at);
        }

        Assert.Equal(new[] { c, b }, Sources("click").Select(s => s.transform.position));
        Assert.Equal(new[] { a, b }, Sources("hit").Select(s => s.transform.position));
        EngineHost.Run(46);
        hit.Play(c);
        Assert.Contains(Sources("hit"), s => s.isPlaying && s.transform.position == c);
    }

    [Fact]
    public void ASharedSourceDropsThePreviousEffectsFilterAndPlaysComeNoCloserThanTheMinimumInterval()
    {
        // Neither effect has a unique pool, so both use the Default pool's one source; plain
        // playing there removes the filter that muffled attached.
        Effect("muffled", "concurrencySettings: { useUniquePool: false }, filters: { _configurationList: [ 'Conf/SoundManager/Muffled' ] }");
        Effect("plain", "concurrencySettings: { useUniquePool: false }, timingSettings: { minInterval: 5 }");
        SoundManager.Init();
        ISoundEffect plain = SoundManager.Instance.GetEffect("plain");

        SoundManager.Instance.GetEffect("muffled").Play();
        AudioSource source = Sources("Default").Single();
        Assert.NotNull(source.GetComponent<AudioLowPassFilter>());
        EngineHost.Run(46);
        plain.Play();
        Assert.True(source.isPlaying);
        Assert.Null(source.GetComponent<AudioLowPassFilter>());
        // 46 frames after the last plain play is still inside its minInterval of 5, so the play is
        // refused; 120 frames later it is past it.
        EngineHost.Run(46);
        plain.Play();
        Assert.False(source.isPlaying);
        EngineHost.Run(120);
        plain.Play();
        Assert.True(source.isPlaying);

        // A delayed effect's one-shot play sounds once its delay has passed.
        Effect("late", "timingSettings: { delayBeforePlay: 0.5 }");
        // This effect file is written after Init and still loads on request; its 0.5 delay has
        // passed within 20 frames.
        SoundManager.Instance.GetEffect("late").Play();
        Assert.False(Sources("late").Single().isPlaying);
        EngineHost.Run(20);
        Assert.True(Sources("late").Single().isPlaying);
    }

    [Fact]
    public void AnEffectsOwnPoolGoesWithTheSceneItWasReleasedIn()
    {
        Effect("click", "concurrencySettings: { uniquePoolSize: 1 }");
        Effect("hit", "concurrencySettings: { uniquePoolSize: 1 }");
        SoundManager.Init();
        // Only click is released, so the scene change destroys its pool object while hit's pool
        // stays.
        SoundManager.Instance.GetEffect("click").Dispose();
        SoundManager.Instance.GetEffect("hit");

        Application.LoadLevel("Next");
        EngineHost.Step();

        Assert.Null(GameObject.Find("click"));
        Assert.NotNull(GameObject.Find("hit"));
    }

    [Fact]
    public void PeriodicTriggerFiresOnTheFirstUpdateThenAfterGrowingPeriods()
    {
        int fired = 0;
        PeriodicTrigger trigger = new GameObject("Trigger").AddComponent<PeriodicTrigger>();
        trigger.triggerAction += () => fired++;
        trigger.StartTriggering();

        // The trigger fires twice in the first 201 frames, counting the first update. The third
        // fire comes only on frame 2801 (201 + 2599 + 1), a longer gap.
        EngineHost.Run(201);
        Assert.Equal(2, fired);
        EngineHost.Run(2599);
        Assert.Equal(2, fired);
        EngineHost.Step();
        Assert.Equal(3, fired);
        trigger.StopTriggering();
        EngineHost.Run(4000);
        Assert.Equal(3, fired);
    }

    [Fact]
    public void ANotificationManagerSchedulesIntoTheStoreThatPushNotificationsLooksUpAndCancels()
    {
        Zenmetor.PushNotifications.PushNotifications store = Zenmetor.PushNotifications.PushNotifications.GetInstance();

        ANotificationManager.ScheduleNotificationSecFromNow(90, "Your energy is full!", string.Empty);

        Zenmetor.PushNotifications.PushNotifications.ILocalNotification scheduled = store.GetScheduledLocalNotifications().Last();
        Assert.Equal("Your energy is full!", scheduled.alertBody);
        // fireDate is in UTC and set at the call, so it lies at most 90 seconds past the later
        // now; the lower bound of 85 leaves slack for time spent.
        Assert.InRange(scheduled.fireDate, DateTime.UtcNow.AddSeconds(85), DateTime.UtcNow.AddSeconds(90));
        store.CancelLocalNotification(scheduled);
        Assert.DoesNotContain(scheduled, store.GetScheduledLocalNotifications());
    }
}
