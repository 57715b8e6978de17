/*
 * Exercises CheckSingletonApplication through xUnit: the plain, retrying and GUID overloads,
 * against names held by handles the tests open and close themselves. Each test closes every handle
 * it obtains, so no name stays held after the test.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;
using App = SingletonJalvefenApplication.SingletonJalvefenApplication;

namespace SingletonJalvefenApplication.Tests
{
	public class SingletonTests
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so each test holds its own name and
		/// cannot clash with other tests or earlier runs.
		/// </summary>
		static string FreshName() => "test-" + Guid.NewGuid().ToString("N");

		[Fact]
		public void PlainCheck_FirstHoldsTheName_UntilItsHandleIsClosed()
		{
			string name = FreshName();
			// While the first handle stays open, the same name is refused; after CloseHandle it
			// can be taken again.
			Assert.True(App.CheckSingletonApplication(name, out IntPtr first));
			Assert.False(App.CheckSingletonApplication(name, out _));
			Win32.CloseHandle(first);
			Assert.True(App.CheckSingletonApplication(name, out IntPtr again));
			Win32.CloseHandle(again);
		}

		[Fact]
		public void Resume_OtherCopyClosesInTime_ReturnsTrueAndHoldsTheName()
		{
			string name = FreshName();
			App.CheckSingletonApplication(name, out IntPtr other);
			// Frees the name after 500 ms while the retrying call below waits, so three attempts
			// are expected to outlast that delay.
			Task.Delay(500).ContinueWith(_ => Win32.CloseHandle(other));
			Assert.True(App.CheckSingletonApplication(name, out IntPtr handle, true, 3));
			Assert.False(App.CheckSingletonApplication(name, out _));
			Win32.CloseHandle(handle);
		}

		[Theory]
		[InlineData(App.SendWinTopMsgTypeEnum.SwitchToThisWindow)]
		[InlineData(App.SendWinTopMsgTypeEnum.PostMessage)]
		[InlineData(App.SendWinTopMsgTypeEnum.None)]
		public void Resume_OtherCopyStays_ReturnsFalseAndReleasesItsHandle(App.SendWinTopMsgTypeEnum type)
		{
			string name = FreshName();
			App.CheckSingletonApplication(name, out IntPtr other);
			// The out handle is discarded; the next two lines free the other copy and expect the
			// name to be free, so the failed call must not have kept it.
			Assert.False(App.CheckSingletonApplication(name, out _, true, 1, type));
			Win32.CloseHandle(other);
			Assert.True(App.CheckSingletonApplication(name, out IntPtr handle));
			Win32.CloseHandle(handle);
		}

		[Fact]
		public void Resume_NoAttempts_ReturnsFalseAtOnce()
		{
			string name = FreshName();
			App.CheckSingletonApplication(name, out IntPtr other);
			Stopwatch watch = Stopwatch.StartNew();
			// With zero attempts the call is expected to fail without waiting, which the 900 ms
			// bound checks.
			Assert.False(App.CheckSingletonApplication(name, out _, true, 0));
			Assert.True(watch.ElapsedMilliseconds < 900);
			Win32.CloseHandle(other);
		}

		[Fact]
		public void GuidCheck_FalseWhileTaken_TrueWhenFree()
		{
			// The "B" format gives braces and hyphens, and the call goes through the GUID
			// overload.
			string guid = Guid.NewGuid().ToString("B");
			Assert.True(App.CheckSingletonApplication(guid, out IntPtr first, App.SendWinTopMsgTypeEnum.PostMessage));
			Assert.False(App.CheckSingletonApplication(guid, out _, App.SendWinTopMsgTypeEnum.PostMessage));
			Win32.CloseHandle(first);
			Assert.True(App.CheckSingletonApplication(guid, out IntPtr again, App.SendWinTopMsgTypeEnum.PostMessage));
			Win32.CloseHandle(again);
		}
	}
}
