/*
 * Presents a ReplayKit-style static API whose methods only log, flip state flags and report
 * success: availability properties return true, URL and error text are empty, and screen size
 * comes from Unity's Screen. Starting a broadcast sets isBroadcasting and calls the passed
 * callback at once with success, while start and stop calls toggle isRecording and isBroadcasting.
 */
using AOT;
using System;
using UnityEngine;

namespace BRINOLIO.iOS.ReplayKit {
	public static class ReplayKit {
		public delegate void BroadcastStatusCallback(bool hasStarted, string errorMessage);
		private static Action<bool, string> broadcastStatusCallback;
		
		/// <summary>
		/// The attribute lets native code call this static method; it forwards a status report to
		/// the stored action once and clears it, so later reports are dropped until another action
		/// is stored.
		/// </summary>
		[MonoPInvokeCallback(typeof(BroadcastStatusCallback))]
		public static void CreateBroadcastStatusCallback(bool hasStarted, string errorMessage)
		{
			if (broadcastStatusCallback != null)
			{
				broadcastStatusCallback(hasStarted, errorMessage);
				broadcastStatusCallback = null;
			}
		}

		public static bool APIAvailable { get { return true; } }
		public static bool broadcastingAPIAvailable { get { return true; } }
		public static bool cameraEnabled { get; private set; }
		public static bool isBroadcasting { get; private set; }
		public static bool isRecording { get; private set; }
		public static bool recordingAvailable { get { return true; } }
		public static string broadcastURL { get { return string.Empty; } }
		public static string lastError { get { return string.Empty; } }
		public static float screenHeight { get { return Screen.height; } }
		public static float screenWidth { get { return Screen.width; } }
		public static bool microphoneEnabled { get; private set; }

		public static bool Discard()
		{
			Debug.Log("Discard");
			return true;
		}

		public static void HideCameraPreview()
		{
			Debug.Log("HideCameraPreview");
		}

		public static bool Preview()
		{
			Debug.Log("Preview");
			return true;
		}

		public static bool ShowCameraPreviewAt(float posX, float posY, float width, float height)
		{
			Debug.Log("ShowCameraPreviewAt: " + posX + ", " + posY);
			return true;
		}
		
		/// <summary>
		/// Each overload ignores the microphone and camera flags and reports success synchronously
		/// before returning.
		/// </summary>
		public static void StartBroadcasting(BroadcastStatusCallback callback, [UnityEngine.Internal.DefaultValue("false")] bool enableMicrophone, [UnityEngine.Internal.DefaultValue("false")] bool enableCamera)
		{
			isBroadcasting = true;
			callback(true, string.Empty);
		}

		public static void StartBroadcasting(BroadcastStatusCallback callback)
		{
			isBroadcasting = true;
			callback(true, string.Empty);
		}

		public static void StartBroadcasting(BroadcastStatusCallback callback, bool enableMicrophone)
		{
			isBroadcasting = true;
			callback(true, string.Empty);
		}

		/// <summary>
		/// Recording overloads ignore their flags, set isRecording and report success.
		/// </summary>
		public static bool StartRecording(bool enableMicrophone)
		{
			isRecording = true;
			return true;
		}

		public static bool StartRecording()
		{
			isRecording = true;
			return true;
		}

		public static bool StartRecording([UnityEngine.Internal.DefaultValue("false")] bool enableMicrophone, [UnityEngine.Internal.DefaultValue("false")] bool enableCamera)
		{
			isRecording = true;
			return true;
		}
		
		public static void StopBroadcasting()
		{
			isBroadcasting = false;
		}

		public static bool StopRecording()
		{
			isRecording = false;
			return true;
		}	
	}
}
