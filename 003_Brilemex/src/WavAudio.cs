/*
 * Converts between RIFF/WAVE byte data and Unity AudioClips. ParseWavData turns 16-bit PCM sample
 * data into interleaved floats in the -1..1 range. Both the synchronous and the coroutine loaders
 * build the clip from that result, with the coroutine running the parse on a thread-pool task.
 * Saving reads a clip's interleaved samples and writes a 44-byte header followed by 16-bit PCM
 * samples.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Threading.Tasks;

namespace Brilemex
{
	public static class WavAudio
	{
		public static AudioClip LoadClipFromFile(string path, string name = "", bool stream = false)
		{
			return LoadClipFromBytes(File.ReadAllBytes(path), name, stream);
		}
		
		public static AudioClip LoadClipFromBytes(byte[] bytes, string name = "", bool stream = false)
		{
			var (length, channels, frequency, data) = ParseWavData(bytes);

			// A failed parse returns 0 channels, so this division throws DivideByZeroException
			// before any clip is created.
			var clip = AudioClip.Create(name, length / channels, channels, frequency, stream);
			clip.SetData(data, 0);
			return clip;
		}

		public static (int length, int channels, int frequency, float[] data) ParseWavData(byte[] bytes)
		{
			// Offsets follow the canonical WAV header, and at least 36 bytes are required so the
			// 2-byte read at offset 34 fits. Null input fails IsWavFile first, so Length is never
			// read on null.
			if (IsWavFile(bytes) && bytes.Length >= 36)
			{
				// Read file header.
				int subChunk1Size = BitConverter.ToInt32(bytes, 16);
				int audioFormat = BitConverter.ToInt16(bytes, 20);
				int numChannels = BitConverter.ToInt16(bytes, 22);
				int sampleRate = BitConverter.ToInt32(bytes, 24);
				int bitsPerSample = BitConverter.ToInt16(bytes, 34);

				// The fmt chunk body starts at offset 20, so 20 + subChunk1Size must lie inside
				// the buffer.
				if (subChunk1Size < 0 || subChunk1Size > bytes.Length - 20)
				{
					Debug.LogError("Invalid wav file header.");
					return (0, 0, 0, null);
				}

				// Find "data" chunk.
				int dataOffset = 20 + subChunk1Size;
				// Scans byte by byte from the end of the fmt chunk for the ASCII tag "data",
				// passing over any chunks in between; on a match, dataOffset points at the chunk's
				// 4-byte size field.
				for (int i = dataOffset; i + 3 < bytes.Length; i++)
				{
					if (bytes[i] == 0x64 && bytes[i + 1] == 0x61 && bytes[i + 2] == 0x74 && bytes[i + 3] == 0x61)
					{
						dataOffset = i + 4;
						break;
					}
				}

				// Ensures the 4-byte size field read next lies inside the buffer.
				if (dataOffset > bytes.Length - 4)
				{
					Debug.LogError("Invalid wav file: data chunk not found.");
					return (0, 0, 0, null);
				}

				// Read data chunk.
				int dataSize = BitConverter.ToInt32(bytes, dataOffset);
				dataOffset += 4;

				int bytesPerSample = bitsPerSample / 8;
				if (bytesPerSample <= 0)
				{
					Debug.LogError("Invalid wav file: unsupported bits per sample.");
					return (0, 0, 0, null);
				}

				int available = bytes.Length - dataOffset;
				// A negative or oversized declared size is replaced by the number of bytes
				// actually present after the size field.
				if (dataSize < 0 || dataSize > available)
				{
					dataSize = available;
				}

				int numSamples = dataSize / bytesPerSample;
				// Drops the last sample when its 2-byte read would run past the buffer. Example:
				// 8-bit data with 5 bytes available gives 5 samples, but the fifth read needs 6
				// bytes, so 4 are kept.
				if (numSamples > 0 && (numSamples - 1) * bytesPerSample + 2 > available)
				{
					numSamples--;
				}

				// Convert to float array.
				if (audioFormat == 1) // PCM
				{
					float[] data = new float[numSamples];
					for (int i = 0; i < numSamples; i++)
					{
						int byteIndex = dataOffset + i * bytesPerSample;
						// Each value is read as a signed 16-bit integer at a stride of
						// bytesPerSample; dividing by 32768 maps -32768 to -1.0 and 32767 to just
						// under 1.0.
						float value = BitConverter.ToInt16(bytes, byteIndex) / 32768.0f;
						data[i] = value;
					}
					// length is the count of interleaved values across all channels, not frames
					// per channel, so clips are created with length / channels frames.
					return (numSamples, numChannels, sampleRate, data);
				}
				else
				{
					Debug.LogError("Compressed wav format not supported (Only PCM is supported).");
					return (0, 0, 0, null);
				}
			}
			else
			{
				Debug.LogError("Audio file format not supported.");
				return (0, 0, 0, null);
				
			}
		}

		public static IEnumerator LoadClipFromFileAsync(string path, Action<AudioClip> onFinished, string name = "",
			bool stream = false)
		{
			// File.ReadAllBytes runs when this method is called, before the coroutine starts,
			// because this method is not itself an iterator.
			return LoadClipFromBytesAsync(File.ReadAllBytes(path), onFinished, name, stream);
		}

		public static IEnumerator LoadClipFromBytesAsync(byte[] bytes, Action<AudioClip> onFinished, string name = "",
			bool stream = false)
		{
			// Parsing runs on a thread-pool task while the coroutine yields one frame per poll;
			// AudioClip creation and SetData stay in the coroutine body rather than in the task.
			var parseTask = Task.Run(() => ParseWavData(bytes));
			while (!parseTask.IsCompleted)
			{
				yield return null;
			}

			// If parsing threw, Result rethrows it wrapped in an AggregateException, and
			// onFinished is never called.
			var (length, channels, frequency, data) = parseTask.Result;

			var clip = AudioClip.Create(name, length / channels, channels, frequency, stream);
			// The yields around SetData spread creation, filling and the callback over separate
			// frames.
			yield return null;
			clip.SetData(data, 0);
			yield return null;
			onFinished(clip);
		}

		public static void SaveClipToFile(AudioClip clip, string path)
		{
			// Get the audio data.
			float[] data = new float[clip.samples * clip.channels];
			// clip.samples counts frames per channel, so the buffer above holds samples × channels
			// interleaved values.
			clip.GetData(data, 0);
		
			WriteWavFile(clip.frequency, clip.channels, data, path);
		}

		public static void WriteWavFile(int frequency, int channels, float[] data, string path)
		{
			// FileMode.Create overwrites any existing file at the path.
			using (var fileStream = File.Open(path, FileMode.Create))
			{
				using (var binaryWriter = new BinaryWriter(fileStream))
				{
					// Write the WAV header.
					binaryWriter.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
					// The RIFF size is the file length minus the 8 bytes of "RIFF" and this field:
					// 1000 values give a 2000-byte data chunk, so 2000 + 44 - 8 = 2036.
					binaryWriter.Write(BitConverter.GetBytes(data.Length * 2 + 44 - 8));
					binaryWriter.Write(System.Text.Encoding.ASCII.GetBytes("WAVE"));
					binaryWriter.Write(System.Text.Encoding.ASCII.GetBytes("fmt "));
					// A 16-byte fmt chunk follows: format 1 (PCM), channel count, sample rate,
					// byte rate, block align and 16 bits per sample.
					binaryWriter.Write(BitConverter.GetBytes(16));
					binaryWriter.Write(BitConverter.GetBytes((ushort)1));
					binaryWriter.Write(BitConverter.GetBytes((ushort)channels));
					binaryWriter.Write(BitConverter.GetBytes(frequency));
					// Byte rate is frequency × channels × 2 bytes, so 44100 Hz stereo gives
					// 176400, with a block align of 4.
					binaryWriter.Write(BitConverter.GetBytes(frequency * channels * 2));
					binaryWriter.Write(BitConverter.GetBytes((ushort)(channels * 2)));
					binaryWriter.Write(BitConverter.GetBytes((ushort)16));
					binaryWriter.Write(System.Text.Encoding.ASCII.GetBytes("data"));
					binaryWriter.Write(BitConverter.GetBytes(data.Length * 2));

					// Write the audio data.
					for (int i = 0; i < data.Length; i++)
					{
						// Values are clamped to the 16-bit range before the cast, so 1.0 is written
						// as 32767 instead of wrapping to -32768.
						var sample = (short)Mathf.Clamp(data[i] * 32768, short.MinValue, short.MaxValue);
						// BitConverter emits bytes in machine order, which matches WAV's
						// little-endian layout on little-endian machines.
						binaryWriter.Write(BitConverter.GetBytes(sample));
					}
				}
			}
		}

		private static bool IsWavFile(byte[] bytes)
		{
			// Null input or fewer than 12 bytes cannot hold both tags.
			if (bytes == null || bytes.Length < 12)
			{
				return false;
			}

			byte[] chunkId = new byte[4];
			// Checks for "RIFF" at offset 0 and "WAVE" at offset 8; offset 4 holds the size and is
			// not checked. One 4-byte buffer is reused for both reads.
			Buffer.BlockCopy(bytes, 0, chunkId, 0, chunkId.Length);
			var riff = System.Text.Encoding.ASCII.GetString(chunkId);
			Buffer.BlockCopy(bytes, 8, chunkId, 0, chunkId.Length);
			var wave = System.Text.Encoding.ASCII.GetString(chunkId);
			return riff == "RIFF" && wave == "WAVE";
		}
	}
}
