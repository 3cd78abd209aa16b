using System.Linq;
using Xunit;

// Job 32: the effect components in the Effects scene and the pool samples in the PoolSamples scene.
// In PoolSamples the audio spawner spawns every 2 s, the particle spawner every 1 s; ParticleWaitTest
// spawns at 0.25 s, waits out the particles (polled every 3 s), spawns one it despawns 2 s later and
// spawns again. Sounds last a second at their pitch, particles two seconds.
public class EffectPoolJobTests
{
	static int Count(string o, string line) => o.Split('\n').Count(l => l == line);

	[Fact]
	public void Effects_ChangeWhatTheyDriveEachFrame()
	{
		string o = StartRun.RunClean(@"scene Effects
tick 30
call RotationTools Transform.get_localEulerAngles
call ScaleTools Transform.get_localScale
call FlashLight Light.get_intensity
call WFX_LightFlicker Light.get_enabled
call lookatcamera Transform.get_eulerAngles
");
		// A second at 90 degrees a second; the pulse a fifth of the way; the light drained by 2 a second; the flicker off; facing the tilted camera.
		Assert.Contains("= (0.0, 90.0, 0.0)\n> call ScaleTools Transform.get_localScale\n= (1.2, 1.2, 1.2)\n", o);
		Assert.Contains("= -0.99999994\n> call WFX_LightFlicker Light.get_enabled\n= False\n> call lookatcamera Transform.get_eulerAngles\n= (15.0, 0.0, 0.0)", o);
	}

	[Fact]
	public void Pools_SpawnDespawnAndReuse_WithTheirMessages()
	{
		string o = StartRun.RunClean("scene PoolSamples\ntick 163\nshow\ntick 10\nshow\n");
		string first = o.Substring(o.IndexOf("> show")), last = o.Substring(o.LastIndexOf("> show"));
		first = first.Substring(0, first.IndexOf("> tick"));
		Assert.Contains("Delegate ran for pool Audio", o);
		// The pool takes each sound back once it stops (within 1.43 s) and each particle system once it is
		// done: one sound copy, reused; two particle copies live and one back in the pool.
		Assert.Single(first.Split('\n'), l => l.StartsWith("AudioPrefab(Clone)"));
		Assert.Equal(2, Count(first, "ParticlePrefab(Clone) [ParticleSystem]"));
		Assert.Equal(1, Count(first, "ParticlePrefab(Clone) (inactive) [ParticleSystem]"));
		Assert.Equal(1, Count(first, "WaitParticlePrefab(Clone) [ParticleSystem, OnSpawnedExample]"));
		Assert.Equal(1, Count(first, "WaitParticlePrefab(Clone) (inactive) [ParticleSystem, OnSpawnedExample]"));
		Assert.Equal(2, Count(o, "OnSpawnedExample | OnDespawned unning for 'WaitParticlePrefab(Clone)' in pool 'Particles'."));
		// The despawned ones are spawned again: four spawns, two copies.
		Assert.Equal(4, Count(o, "OnSpawnedExample | OnSpawned running for 'WaitParticlePrefab(Clone)' in pool 'Particles'."));
		Assert.Equal(2, Count(last, "WaitParticlePrefab(Clone) [ParticleSystem, OnSpawnedExample]"));
	}
}
