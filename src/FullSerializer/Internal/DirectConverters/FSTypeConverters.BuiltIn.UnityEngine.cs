/*
 * FullSerializer direct converters for five Unity value and asset types: LayerMask, Rect,
 * Gradient, AnimationCurve and Bounds. Each class has three steps. DoSerialize writes named
 * members into the dictionary. CreateInstance returns a default object to act as the starting
 * model. DoDeserialize reads the same names back and assigns them to the model through its
 * property setters. Each member's fsResult is added to a running result rather than returned
 * early, so every member is still tried after one fails, and the caller gets one combined result.
 */
namespace FullSerializer.Internal.DirectConverters {
    /// <summary>
    /// A LayerMask is stored as a single int bit mask under the key "value".
    /// </summary>
    public class LayerMask_DirectConverter : fsDirectConverter<UnityEngine.LayerMask>
    {
        protected override fsResult DoSerialize(UnityEngine.LayerMask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, "value", model.value);

            return result;
        }

        /// <summary>
        /// The value is read into a local and then assigned back, because an out argument cannot be
        /// a property of the ref model.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.LayerMask model)
        {
            var result = fsResult.Success;

            int valueValue = model.value;
            result += this.DeserializeMember(data, "value", out valueValue);
            model.value = valueValue;

            return result;
        }

        /// <summary>
        /// Returns a zero mask, meaning no layers are set, for DoDeserialize to overwrite.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new UnityEngine.LayerMask();
        }
    }

    /// <summary>
    /// A Rect is stored by its edges (xMin, yMin, xMax, yMax) rather than by its position and size.
    /// </summary>
    public class Rect_DirectConverter : fsDirectConverter<UnityEngine.Rect>
    {
        protected override fsResult DoSerialize(UnityEngine.Rect model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, "xMin", model.xMin);
            result += this.SerializeMember(serialized, "yMin", model.yMin);
            result += this.SerializeMember(serialized, "xMax", model.xMax);
            result += this.SerializeMember(serialized, "yMax", model.yMax);

            return result;
        }

        /// <summary>
        /// Setting xMin keeps the current xMax and changes the width; setting xMax then fixes the
        /// width again. The result therefore spans exactly the stored edges: xMin 1 and xMax 4 give
        /// x 1 and width 3.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Rect model)
        {
            var result = fsResult.Success;

            float xMinValue = model.xMin;
            result += this.DeserializeMember(data, "xMin", out xMinValue);
            model.xMin = xMinValue;

            float yMinValue = model.yMin;
            result += this.DeserializeMember(data, "yMin", out yMinValue);
            model.yMin = yMinValue;

            float xMaxValue = model.xMax;
            result += this.DeserializeMember(data, "xMax", out xMaxValue);
            model.xMax = xMaxValue;

            float yMaxValue = model.yMax;
            result += this.DeserializeMember(data, "yMax", out yMaxValue);
            model.yMax = yMaxValue;

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new UnityEngine.Rect();
        }
    }

    /// <summary>
    /// A Gradient is stored as its two key arrays; alpha and color keys are serialized separately.
    /// </summary>
    public class Gradient_DirectConverter : fsDirectConverter<UnityEngine.Gradient> {
        protected override fsResult DoSerialize(UnityEngine.Gradient model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, "alphaKeys", model.alphaKeys);
            result += this.SerializeMember(serialized, "colorKeys", model.colorKeys);

            return result;
        }

        /// <summary>
        /// The key arrays are assigned whole through the Gradient setters. Changing the arrays
        /// returned by the getters would not change the gradient.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Gradient model) {
            var result = fsResult.Success;

            UnityEngine.GradientAlphaKey[] alphaKeysValue = model.alphaKeys;
            result += this.DeserializeMember(data, "alphaKeys", out alphaKeysValue);
            model.alphaKeys = alphaKeysValue;

            UnityEngine.GradientColorKey[] colorKeysValue = model.colorKeys;
            result += this.DeserializeMember(data, "colorKeys", out colorKeysValue);
            model.colorKeys = colorKeysValue;

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.Gradient();
        }
    }

    /// <summary>
    /// An AnimationCurve is stored as its keyframe array plus the wrap modes used before the first
    /// key and after the last key.
    /// </summary>
    public class AnimationCurve_DirectConverter : fsDirectConverter<UnityEngine.AnimationCurve> {
        protected override fsResult DoSerialize(UnityEngine.AnimationCurve model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, "keys", model.keys);
            result += this.SerializeMember(serialized, "preWrapMode", model.preWrapMode);
            result += this.SerializeMember(serialized, "postWrapMode", model.postWrapMode);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.AnimationCurve model) {
            var result = fsResult.Success;

            // Keys are assigned as one array through the setter, which replaces every existing
            // keyframe of the curve.
            UnityEngine.Keyframe[] keysValue = model.keys;
            result += this.DeserializeMember(data, "keys", out keysValue);
            model.keys = keysValue;

            UnityEngine.WrapMode preWrapModeValue = model.preWrapMode;
            result += this.DeserializeMember(data, "preWrapMode", out preWrapModeValue);
            model.preWrapMode = preWrapModeValue;

            UnityEngine.WrapMode postWrapModeValue = model.postWrapMode;
            result += this.DeserializeMember(data, "postWrapMode", out postWrapModeValue);
            model.postWrapMode = postWrapModeValue;

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.AnimationCurve();
        }
    }

    /// <summary>
    /// A Bounds is stored as center and size; its extents and min/max are not stored because they
    /// follow from these two.
    /// </summary>
    public class Bounds_DirectConverter : fsDirectConverter<UnityEngine.Bounds> {
        protected override fsResult DoSerialize(UnityEngine.Bounds model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, "center", model.center);
            result += this.SerializeMember(serialized, "size", model.size);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Bounds model) {
            var result = fsResult.Success;

            // After both setters run, the extents are half the size: center (0, 0, 0) and size (2,
            // 4, 6) give extents (1, 2, 3).
            var center = model.center;
            result += this.DeserializeMember(data, "center", out center);
            model.center = center;

            var size = model.size;
            result += this.DeserializeMember(data, "size", out size);
            model.size = size;

            return result;
        }

        /// <summary>
        /// Returns a zero-size box at the origin for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.Bounds();
        }
    }
}
