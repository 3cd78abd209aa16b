// Scenes for the small effect components that no built object carries (Effects) and for the
// PoolManager plug-in's sample scripts (PoolSamples), as their sample and effect scenes would hold
// them. Each effect sits on an object named after it, in front of the scene's main camera.
// Effects: the UV scrollers (ScrollUV, UVScript1), the pulsing Image (UVScriptTools), spin
// (RotationTools), pulse (ScaleTools), a flickering and a fading light (WFX_LightFlicker,
// FlashLight), the text gradient (TextUIEffect), the mesh billboard (WFX_ParticleMeshBillboard),
// the camera-facing marker (lookatcamera) and an animation's speed (AnimationSpeed).
// PoolSamples: the pools "Audio" and "Particles"; the audio spawner and the two particle spawners
// spawn into them, OnCreatedDelegateExample reports the "Audio" pool made, and the prefab that
// ParticleWaitTest spawns and despawns reports both (OnSpawnedExample).
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using static BattleScenes;

public static class EffectScenes
{
	static GameObject audioPrefab, particlePrefab, waitParticlePrefab;

	public static void Register()
	{
		Prefabs();
		EngineHost.RegisterScene("Effects", BuildEffects);
		EngineHost.RegisterScene("PoolSamples", BuildPoolSamples);
	}

	// The pool samples' prefabs: a sound of one second, and particles that play once for a second
	// (alive two seconds with their lifetime).
	static void Prefabs()
	{
		audioPrefab = Go(EngineHost.NewPrefab("PoolSamples/AudioPrefab"), null, typeof(AudioSource));
		audioPrefab.GetComponent<AudioSource>().clip = new AudioClip { name = "AudioPrefab", length = 1f };
		particlePrefab = Particles("PoolSamples/ParticlePrefab");
		waitParticlePrefab = Particles("PoolSamples/WaitParticlePrefab");
		waitParticlePrefab.AddComponent<OnSpawnedExample>();
	}

	static GameObject Particles(string path)
	{
		ParticleSystem p = Go(EngineHost.NewPrefab(path), null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		p.loop = false;
		p.duration = 1f;
		p.startLifetime = 1f;
		return p.gameObject;
	}

	// ---- scenes ----

	static void BuildEffects()
	{
		// Looking a little down at the effects.
		GameObject cam = At(Go(null, "Main Camera", typeof(Camera)), 0, 3, -10);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(15, 0, 0);

		ScrollUV scroll = Go(null, "ScrollUV", typeof(MeshRenderer), typeof(ScrollUV)).GetComponent<ScrollUV>();
		scroll.speed = 0.5f;
		scroll.direction = ScrollUV.Direction.Horizontal;
		Go(null, "UVScript1", typeof(MeshRenderer), typeof(UVScript1));
		RotationTools spin = At(Go(null, "RotationTools", typeof(RotationTools)), 2, 0, 0).GetComponent<RotationTools>();
		spin.ySpeed = 90f;
		ScaleTools pulse = At(Go(null, "ScaleTools", typeof(ScaleTools)), -2, 0, 0).GetComponent<ScaleTools>();
		pulse.minLimit = 1f;
		pulse.maxLimit = 2f;
		pulse.isSlerp = true;
		Go(null, "WFX_LightFlicker", typeof(WFX_LightFlicker));
		Go(null, "FlashLight", typeof(Light), typeof(FlashLight));
		Go(null, "lookatcamera", typeof(MeshRenderer), typeof(lookatcamera));
		AnimationSpeed speed = Go(null, "AnimationSpeed", typeof(Animation), typeof(AnimationSpeed)).GetComponent<AnimationSpeed>();
		speed.anim = new AnimationClip { name = "Take 001" };
		speed.speedAnim = 2f;

		// A quad whose copy the billboard turns to face the rendering camera.
		GameObject billboard = At(Go(null, "WFX_ParticleMeshBillboard", typeof(ParticleSystem), typeof(WFX_ParticleMeshBillboard)), 0, 1, 0);
		billboard.transform.rotation = Quaternion.Euler(0, 90, 0);
		billboard.GetComponent<ParticleSystemRenderer>().mesh = new Mesh
		{
			name = "Quad",
			vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) }
		};

		// The UI ones: a pulsing image and a text shaded from its bottom to its top.
		GameObject canvas = Go(null, "Canvas", typeof(RectTransform), typeof(Canvas));
		Go(canvas, "UVScriptTools", typeof(Image), typeof(UVScriptTools)).GetComponent<UVScriptTools>().isAlpha = true;
		GameObject text = Go(canvas, "TextUIEffect", typeof(Text), typeof(TextUIEffect));
		text.GetComponent<Text>().text = "Victory";
		text.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
	}

	static void BuildPoolSamples()
	{
		// Before the pool it waits for, so that its Awake adds the delegate first.
		Go(null, "OnCreatedDelegateExample", typeof(OnCreatedDelegateExample));

		GameObject audio = Go(null, "Audio", typeof(SpawnPool));
		EngineHost.Place<ReallySimpleAudioSpawner>(audio).prefab = audioPrefab.GetComponent<AudioSource>();

		GameObject particles = Go(null, "Particles", typeof(SpawnPool));
		ReallySimpleParticleSpawner spawner = EngineHost.Place<ReallySimpleParticleSpawner>(particles);
		spawner.poolName = "Particles";
		spawner.prefab = particlePrefab.GetComponent<ParticleSystem>();
		ParticleWaitTest wait = EngineHost.Place<ParticleWaitTest>(Go(null, "ParticleWaitTest"));
		wait.particlesPoolName = "Particles";
		wait.particleSystemPrefab = waitParticlePrefab.GetComponent<ParticleSystem>();
	}
}
