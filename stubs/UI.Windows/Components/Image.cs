// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// ImageComponent: the picture a component shows (a sprite, a texture, or a resource loaded from
// Resources, calling back when loaded); movies keep their play state.
using System;

namespace UnityEngine.UI.Windows.Components {

	public interface IImageComponent : IComponent {
		void SetImage(Sprite sprite);
	}

	/// <summary>An image as a component holds it.</summary>
	public class ImageValue {

		public Sprite sprite;
		public Texture texture;
		public string resourcePath;
		public Color color = Color.white;
		public Material material;

		public void Set(Sprite sprite) { this.sprite = sprite; this.texture = null; this.resourcePath = null; }
		public void Set(Texture texture) { this.texture = texture; this.sprite = null; this.resourcePath = null; }

		/// <summary>Loads the resource's image (a sprite or texture) and calls back; the error callback when it can't be had.</summary>
		public void Set(ResourceAuto resource, Action onLoaded, Action onError) {
			this.Reset();
			if (resource == null || resource.IsValid() == false) {
				if (onError != null) onError.Invoke();
				else if (onLoaded != null) onLoaded.Invoke();
				return;
			}
			this.resourcePath = resource.resourcesPath;
			var sprite = resource.Load<Sprite>();
			if (sprite != null) this.sprite = sprite;
			else this.texture = resource.Load<Texture>();
			if (onLoaded != null) onLoaded.Invoke();
		}

		public void Reset() { this.sprite = null; this.texture = null; this.resourcePath = null; }

		public bool IsEmpty() { return this.sprite == null && this.texture == null; }

		public override string ToString() {
			if (this.sprite != null) return this.sprite.name;
			if (this.texture != null) return this.texture.name;
			return this.resourcePath ?? string.Empty;
		}

	}

	/// <summary>An image: SetImage with a sprite, a texture or a resource; color, alpha, material; a movie's play state.</summary>
	public class ImageComponent : WindowComponent, IImageComponent {

		[Header("Image Component")]
		public Image image;
		public RawImage rawImage;
		public bool preserveAspect;
		public bool playOnShow;
		public bool loop = true;

		[NonSerialized] internal readonly ImageValue imageValue = new ImageValue();
		[NonSerialized] private bool playing;

		private void Apply() {
			if (this.image != null) {
				this.image.sprite = this.imageValue.sprite;
				this.image.color = this.imageValue.color;
				if (this.imageValue.material != null) this.image.material = this.imageValue.material;
			}
			if (this.rawImage != null) {
				this.rawImage.texture = this.imageValue.texture;
				this.rawImage.color = this.imageValue.color;
			}
		}

		public virtual Image GetImageSource() { return this.image; }
		public virtual RawImage GetRawImageSource() { return this.rawImage; }

		public virtual void SetImage(Sprite sprite) { this.imageValue.Set(sprite); this.Apply(); }
		public virtual void SetImage(Sprite sprite, Action onLoaded, Action onPlaceholder = null, Action onError = null) { this.SetImage(sprite); if (onLoaded != null) onLoaded.Invoke(); }
		public virtual void SetImage(Sprite sprite, bool preserveAspect, bool withPivotsAndSize = false, Action onComplete = null) {
			this.preserveAspect = preserveAspect;
			this.SetImage(sprite);
			if (onComplete != null) onComplete.Invoke();
		}
		public virtual void SetImage(Texture texture) { this.imageValue.Set(texture); this.Apply(); }
		public virtual void SetImage(Texture texture, Action onLoaded, Action onPlaceholder = null, Action onError = null) { this.SetImage(texture); if (onLoaded != null) onLoaded.Invoke(); }
		public virtual void SetImage(Texture2D texture, bool hardReset) { this.SetImage((Texture)texture); }

		/// <summary>Loads the resource's image from Resources and calls back (the error callback when it can't be had).</summary>
		public virtual void SetImage(ResourceAuto resource, Action onLoaded = null, Action onPlaceholder = null, Action onError = null) {
			this.imageValue.Set(resource, onLoaded, onError);
			this.Apply();
		}

		/// <summary>The image whose Resources path is the key's localized text.</summary>
		public virtual void SetImage(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey key, Action onLoaded = null) {
			var path = UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(key);
			this.SetImage(new ResourceAuto(path), onLoaded);
		}

		public virtual void ResetImage() { this.imageValue.Reset(); this.Apply(); }

		/// <summary>Shows what another image component shows.</summary>
		public virtual void SetImage(ImageComponent source) {
			if (source == null) { this.ResetImage(); return; }
			this.imageValue.sprite = source.imageValue.sprite;
			this.imageValue.texture = source.imageValue.texture;
			this.imageValue.resourcePath = source.imageValue.resourcePath;
			this.Apply();
		}
		public bool IsEmpty() { return this.imageValue.IsEmpty(); }
		public Sprite GetSprite() { return this.imageValue.sprite; }
		public Texture GetTexture() { return this.imageValue.texture; }

		public virtual void SetColor(Color color) { this.imageValue.color = color; this.Apply(); }
		public virtual Color GetColor() { return this.imageValue.color; }
		public virtual void SetAlpha(float alpha) { var c = this.imageValue.color; c.a = alpha; this.SetColor(c); }
		public virtual void SetMaterial(Material material) { this.imageValue.material = material; this.Apply(); }
		public virtual void SetMaterial(Material material, bool setMainTexture) { this.SetMaterial(material); }

		#region Movie
		/// <summary>Sets a movie from a resource (no video here: the texture, when there is one, stands for it) and calls back.</summary>
		public virtual void SetMovieTexture(ResourceAuto resource, Action onLoaded, Action onPlaceholder, Action onError) { this.SetMovieTexture(resource, onLoaded, onError); }

		public virtual void SetMovieTexture(ResourceAuto resource, Action onLoaded = null, Action onError = null) {
			this.imageValue.Set(resource, null, null);
			this.Apply();
			if (onLoaded != null) onLoaded.Invoke();
		}

		public virtual void SetMovieTexture(Texture texture, Action onLoaded = null) {
			this.SetImage(texture);
			if (onLoaded != null) onLoaded.Invoke();
		}

		public virtual void Play() { this.playing = true; }
		public virtual void Play(bool loop) { this.loop = loop; this.playing = true; }
		public virtual void Pause() { this.playing = false; }
		public virtual void Stop() { this.playing = false; }

		public override void OnShowBegin() {
			base.OnShowBegin();
			if (this.playOnShow == true) this.Play();
		}
		#endregion

		public override string ToString() {
			return string.Format("{0} [{1}]", this.GetType().Name, this.imageValue);
		}

	}

}
