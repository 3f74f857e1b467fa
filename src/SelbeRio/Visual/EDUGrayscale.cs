/*
 * Switches a sprite to a grayscale shader material that every instance shares, and sets its
 * _EffectAmount from 0 (colored) to 1 (gray). If the shader cannot be found, the sprite is only
 * made 75% opaque. Update picks up changes to _intensity made in the Inspector: it compares the
 * value with oldItensity and reapplies it through the Intensity setter.
 */
using UnityEngine;

namespace SelbeRio.Visual
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class EDUGrayscale : MonoBehaviour
	{
		private static Material GrayScaleMaterial;

		private SpriteRenderer _renderer;

		[SerializeField]
		private float _intensity = 1f;

		private float oldItensity = 1f;

		public float Intensity
		{
			get => _intensity;
			set
			{
				_intensity = value;
				oldItensity = _intensity;
				SetEffectIntensity(_intensity);
			}
		}

		private void Awake()
		{
			if (GrayScaleMaterial == null)
			{
				var newShader = Shader.Find("Sprites/EDUGrayScale");
				if (newShader != null)
				{
					GrayScaleMaterial = new Material(newShader);
				}
			}

			_renderer = GetComponent<SpriteRenderer>();
			if (_renderer != null)
			{
				if (GrayScaleMaterial != null)
				{
					_renderer.material = GrayScaleMaterial;
					SetEffectIntensity(_intensity);
				}
				else
				{
					Debug.LogWarning("Could not load EDUGrayScale shader!!!!");
					var tempC = _renderer.color;
					tempC.a = 0.75f;
					_renderer.color = tempC;
				}
			}
			else
			{
				Debug.LogWarning("EduGrayScale atached to gameObject with no SpriteRenderer component!");
			}
		}

		public void SetGrayScale()
		{
			SetEffectIntensity(1);
		}

		public void SetColored()
		{
			SetEffectIntensity(0);
		}

		public void SetEffectIntensity(float intensity)
		{
			// Values outside the range are clamped, so 1.5 applies as 1 and -0.2 as 0.
			intensity = Mathf.Clamp(intensity, 0, 1);
			_renderer.material.SetFloat("_EffectAmount", intensity);
		}

		private void Update()
		{
			if (oldItensity != _intensity)
			{
				Intensity = _intensity;
			}
		}
	}
}
