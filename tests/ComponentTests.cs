/*
 * Checks two components against the engine's shared state: layer sorting must set the sorting
 * layer and order on exactly the renderer its two flags pick, and the sound manager must start its
 * background source looping only when sound is on. Each test resets the engine, builds its
 * objects, acts once and reads the resulting state.
 */
using UnityEngine;
using Xunit;

// The engine stand-in's state is global, so the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ComponentTests
{
    // The object carries a plain Renderer first, then a MeshRenderer and a ParticleRenderer, so that
    // each branch of PRINOLIOLayerSort.Start reaches a different one.
    [Theory]
    [InlineData(false, false, 1)]
    [InlineData(false, true, 2)]
    [InlineData(true, true, 2)]
    [InlineData(true, false, 0)]
    public void LayerSortSetsTheRendererThatItsFlagsName(bool isParticle, bool isParticleRenderer, int sorted)
    {
        Engine.Reset("Test");
        GameObject effect = new GameObject("effect");
        Renderer[] renderers = { effect.AddComponent<Renderer>(), effect.AddComponent<MeshRenderer>(), effect.AddComponent<ParticleRenderer>() };
        PRINOLIOLayerSort sort = effect.AddComponent<PRINOLIOLayerSort>();
        sort.b_isParticle = isParticle;
        sort.b_isParticleRenderer = isParticleRenderer;
        sort.Layer = "Effects";
        sort.layerID = 7;

        // Plays one frame, so that PRINOLIOLayerSort.Start runs before the renderers are read.
        Engine.Play(Engine.FrameTime);

        for (int i = 0; i < renderers.Length; i++)
        {
            // Every other renderer must keep "Default" and order 0. For (true, false, 0), only the
            // plain Renderer at index 0 may change.
            Assert.Equal(i == sorted ? "Effects" : "Default", renderers[i].sortingLayerName);
            Assert.Equal(i == sorted ? 7 : 0, renderers[i].sortingOrder);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PlaySoundLoopsTheBackgroundClipOnlyWithSoundOn(bool soundOn)
    {
        Engine.Reset("Test");
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        AudioSource background = sound.gameObject.AddComponent<AudioSource>();
        sound.audioSources = new[] { background };
        sound.isSoundOn = soundOn;
        AudioClip clip = new AudioClip();

        SoundManager.Instance.PlaySound(SoundManager.AudioSourceType.GAME_BG, clip);

        Assert.Equal(soundOn, background.isPlaying);
        // With sound off, the clip must stay null as well as silent.
        Assert.Equal(soundOn ? clip : null, background.clip);
        Assert.Equal(soundOn, background.loop);
    }
}
