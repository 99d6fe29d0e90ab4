/*
 * Snapshots Unity's device, graphics and capability properties into a Hashtable keyed by
 * snake_case names, reading every value afresh on each call.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1
{
	/// <summary>
	/// システム情報クラス
	/// </summary>
	public class SystemInfo
	{
		/// <summary>
		/// ハッシュテーブル形式にする
		/// </summary>
		/// <returns>ハッシュテーブル</returns>
		public static Hashtable toHashtable()
		{
			// A new table is built per call, so callers may modify the result without affecting
			// later snapshots.
			Hashtable table = new Hashtable();
			
			// Inside this namespace the name SystemInfo resolves to this class, so Unity's
			// properties must be read through the fully qualified UnityEngine.SystemInfo.
			table["device_model"] = UnityEngine.SystemInfo.deviceModel;
			table["device_name"] = UnityEngine.SystemInfo.deviceName;
			// This value identifies the device, so the table carries a per-device identifier
			// wherever it is sent or stored.
			table["device_unique_identifier"] = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			table["graphics_device_id"] = UnityEngine.SystemInfo.graphicsDeviceID;
			table["graphics_device_name"] = UnityEngine.SystemInfo.graphicsDeviceName;
			table["graphics_device_vendor"] = UnityEngine.SystemInfo.graphicsDeviceVendor;
			table["graphics_device_vendor_id"] = UnityEngine.SystemInfo.graphicsDeviceVendorID;
			table["graphics_device_version"] = UnityEngine.SystemInfo.graphicsDeviceVersion;
			// Unity reports both memory sizes, here and under system_memory_size, in megabytes as
			// ints.
			table["graphics_memory_size"] = UnityEngine.SystemInfo.graphicsMemorySize;
			table["graphics_pixel_fillrate"] = UnityEngine.SystemInfo.graphicsPixelFillrate;
			table["graphics_shader_level"] = UnityEngine.SystemInfo.graphicsShaderLevel;
			// Stored as the boxed enum value, not a string or number, so readers of this key must
			// handle the enum type.
			table["npot_support"] = UnityEngine.SystemInfo.npotSupport;
			table["operating_system"] = UnityEngine.SystemInfo.operatingSystem;
			table["processor_count"] = UnityEngine.SystemInfo.processorCount;
			table["processor_type"] = UnityEngine.SystemInfo.processorType;
			table["supported_render_target_count"] = UnityEngine.SystemInfo.supportedRenderTargetCount;
			// The supports_ keys hold bools; the table mixes string, int, bool and enum values, so
			// each key needs its own cast when read.
			table["supports_3d_textures"] = UnityEngine.SystemInfo.supports3DTextures;
			table["supports_accelerometer"] = UnityEngine.SystemInfo.supportsAccelerometer;
			table["supports_compute_shaders"] = UnityEngine.SystemInfo.supportsComputeShaders;
			table["supports_gyroscope"] = UnityEngine.SystemInfo.supportsGyroscope;
			table["supports_image_effects"] = UnityEngine.SystemInfo.supportsImageEffects;
			table["supports_instancing"] = UnityEngine.SystemInfo.supportsInstancing;
			table["supports_location_service"] = UnityEngine.SystemInfo.supportsLocationService;
			table["supports_render_textures"] = UnityEngine.SystemInfo.supportsRenderTextures;
			table["supports_render_to_cubemap"] = UnityEngine.SystemInfo.supportsRenderToCubemap;
			table["supports_shadows"] = UnityEngine.SystemInfo.supportsShadows;
			table["supports_stencil"] = UnityEngine.SystemInfo.supportsStencil;
			table["supports_vibration"] = UnityEngine.SystemInfo.supportsVibration;
			table["system_memory_size"] = UnityEngine.SystemInfo.systemMemorySize;
			
			return table;
		}
	}
}
