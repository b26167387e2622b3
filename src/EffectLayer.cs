using System;

/// <summary>
/// Granule counts that effects pass to DamageDetector.HitRadius. A positive count is a hit on every
/// frame, scaled by deltaTime times the count; zero is a single hit.
/// </summary>
[System.Serializable]
public enum EffectLayer : int {
	BalsamshotHit = 0,
	WhiskerbeamHit = 2
}
