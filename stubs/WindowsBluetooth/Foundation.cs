// Stands in for the WinRT plumbing that BLEShim calls: Windows.Foundation (IAsyncOperation,
// TypedEventHandler), Windows.Storage.Streams (IBuffer), Windows.Devices.Enumeration
// (DeviceAccessStatus) and the AsTask/AsBuffer/ToArray helpers of
// System.Runtime.InteropServices.WindowsRuntime.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Windows.Foundation
{
	public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

	/// <summary>
	/// An operation of the simulated radio; its result is ready when the call returns.
	/// </summary>
	public interface IAsyncOperation<TResult>
	{
	}

	internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>
	{
		internal readonly Task<TResult> Task;

		internal AsyncOperation(TResult result)
		{
			Task = System.Threading.Tasks.Task.FromResult(result);
		}
	}
}

namespace Windows.Storage.Streams
{
	public interface IBuffer
	{
	}

	internal sealed class ByteBuffer : IBuffer
	{
		internal readonly byte[] Bytes;

		internal ByteBuffer(byte[] bytes)
		{
			Bytes = (byte[])bytes.Clone();
		}
	}
}

namespace Windows.Devices.Enumeration
{
	public enum DeviceAccessStatus
	{
		Unspecified = 0,
		Allowed = 1
	}
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
	using global::Windows.Foundation;
	using global::Windows.Storage.Streams;

	public static class AsyncOperationExtensions
	{
		public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> operation, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			return ((AsyncOperation<TResult>)operation).Task;
		}
	}

	public static class BufferExtensions
	{
		public static IBuffer AsBuffer(this byte[] source)
		{
			return new ByteBuffer(source);
		}

		public static byte[] ToArray(this IBuffer source)
		{
			return (byte[])((ByteBuffer)source).Bytes.Clone();
		}
	}
}
