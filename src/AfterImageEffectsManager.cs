/*
 * Draws fading copies of a skinned character. CreateAfterImage bakes the current pose of the first
 * SkinnedMeshRenderer under a target into a new mesh and queues it with its own material. Each
 * Update then redraws every queued image at its captured position and rotation, with alpha falling
 * from 1 to 0. Once an image's lifetime passes, its mesh and material are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfterImageEffectsManager : MonoBehaviour
{
	public static AfterImageEffectsManager Instance { get; private set; }

	public class AfterImage : Object
	{
		public Mesh Mesh;
		public Material Material;
		public Vector3 Pos;
		public Quaternion Rot;
		public float StartTime;
		public float Duration;

		public AfterImage(Mesh mesh, Material material, Vector3 pos, Quaternion rot, float startTime, float duration)
		{
			Mesh = mesh;
			Material = material;
			Pos = pos;
			Rot = rot;
			StartTime = startTime;
			Duration = duration;
		}
	}

	// 普通材质
	public Material AfterMaterial;
	// 特效材质
	public Material YiRenMaterial;

	public Color Color;
	public Color RimColor;
	public float SurvivalTime = 1.0f;

	private List<AfterImage> mAfterImageList = new List<AfterImage>();

	private void Awake()
	{
		Instance = this;
	}

	public void CreateAfterImage(Transform target)
	{
		SkinnedMeshRenderer render = target.GetComponentInChildren<SkinnedMeshRenderer>();
		if (render == null)
		{
			return;
		}

		Mesh mesh = new Mesh();
		render.BakeMesh(mesh);

		// Each image gets its own Material copy, so its fading alpha doesn't touch the others.
		// Timing uses real time since startup, so Time.timeScale doesn't slow the fade.
		mAfterImageList.Add(new AfterImage(mesh, new Material(AfterMaterial), target.position, target.rotation, Time.realtimeSinceStartup, SurvivalTime));
	}

	void Update()
	{
		if (mAfterImageList.Count == 0)
		{
			return;
		}

		for (int i = 0; i < mAfterImageList.Count; i++)
		{
			float iTime = Time.realtimeSinceStartup - mAfterImageList[i].StartTime;
			if (iTime > mAfterImageList[i].Duration)
			{
				AfterImage curAfterImage = mAfterImageList[i];
				mAfterImageList.RemoveAt(i);
				// Stepping back after RemoveAt keeps the next image, now shifted into slot i, from
				// being skipped.
				i--;
				Destroy(curAfterImage.Mesh);
				Destroy(curAfterImage.Material);
				Destroy(curAfterImage);
			}
			else
			{
				// The fade is linear: with Duration 1 and 0.25 s elapsed, a = 0.75.
				float a = 1 - iTime / mAfterImageList[i].Duration;
				mAfterImageList[i].Material.SetColor("_Color", new Color(Color.r, Color.g, Color.b, a));
				mAfterImageList[i].Material.SetColor("_RimColor", new Color(RimColor.r, RimColor.g, RimColor.b, a));

				// Graphics.DrawMesh renders only for the current frame, so each live image must be
				// submitted again every Update.
				Graphics.DrawMesh(mAfterImageList[i].Mesh, mAfterImageList[i].Pos,
					mAfterImageList[i].Rot, mAfterImageList[i].Material, gameObject.layer);
			}
		}
	}
}
