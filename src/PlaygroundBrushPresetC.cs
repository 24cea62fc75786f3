/*
 * Holds a ParticlePlayground brush preset as Inspector fields: name, texture, scale, distance,
 * spacing, a paint-stop flag and detail.
 */
using UnityEngine;
using ParticlePlayground;

public class PlaygroundBrushPresetC: MonoBehaviour {
	public string presetName = "Brush";
	public Texture2D texture;
	public float scale = 1f;
	public float distance = 10000f;
	public float spacing = 0.1f;
	
	public bool exceedMaxStopsPaint;
	
	public BRUSHDETAILC detail;
}
