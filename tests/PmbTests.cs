using System;
using System.Text;
using System.Threading;
using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.exceptions;
using com.dalrilia.openkernel.factory;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openkernel.util;
using Xunit;

namespace Tests
{
	public class PmbTests
	{
		class Received : IOKPmbMessageListener, IOKPmbListener
		{
			public IOKPmbMessage Last;
			public object Param;
			/// <summary>
			/// Auto-reset: each successful WaitOne consumes one arrival, so a later false means
			/// nothing new came.
			/// </summary>
			public AutoResetEvent Arrived = new AutoResetEvent(false);
			/// <summary>
			/// The one-argument form reports a null param. Last and Param are written before Set,
			/// so a waiter sees them.
			/// </summary>
			public void OnMessageReceived(IOKPmbMessage message) { OnMessageReceived(message, null); }
			public void OnMessageReceived(IOKPmbMessage message, object param) { Last = message; Param = param; Arrived.Set(); }
		}

		static bool WaitFor(Func<bool> condition)
		{
			// Polls up to 40 times at 250 ms, about 10 s in all, then checks once more.
			for (int i = 0; i < 40 && !condition(); i++)
				Thread.Sleep(250);
			return condition();
		}

		[Fact]
		public void FactoryLoadsAndCachesThePmbService()
		{
			IOKPmbService service = OKPmbFactory.getInstance();
			Assert.Equal("com.dalrilia.pmb.PmbService", service.GetType().FullName);
			Assert.Equal("pmb", service.GetType().Assembly.GetName().Name);
			IOKContext context = OKConfigFactory.createEmptyInstance("pmb test");
			// Cached per context. A null context throws OKInvalidParamException.
			Assert.Same(OKPmbFactory.getInstance(context), OKPmbFactory.getInstance(context));
			Assert.Equal("com.dalrilia.pmb.impl.OKPmb", OKPmbFactory1.getInstance(context).GetType().FullName);
			Assert.Throws<OKInvalidParamException>(() => OKPmbFactory.getInstance(null));
		}

		[Fact]
		public void ApplicationsSendToAGroupAndToAMachineUntilTheyLeave()
		{
			IOKPmbService service = OKPmbFactory.getInstance();
			IOKPmbApplication sender = service.createApplication("pmbtest"), receiver = service.createApplication("pmbtest");
			IOKPmbGroup senderGroup = sender.Join("grp"), receiverGroup = receiver.Join("grp");
			Received atSender = new Received(), atReceiver = new Received();
			senderGroup.RegisterHandler("pong", atSender);
			receiverGroup.RegisterHandler("ping", atReceiver);
			Thread.Sleep(300);

			sender.Send("grp", "ping", Encoding.UTF8.GetBytes("hello multicast"));
			Assert.True(atReceiver.Arrived.WaitOne(3000));
			Assert.Equal("hello multicast", Encoding.UTF8.GetString(atReceiver.Last.GetMessage()));
			Assert.Equal("ping", atReceiver.Last.GetMessageType());

			receiverGroup.SendToMachine("127.0.0.1", "pong", Encoding.UTF8.GetBytes("hello unicast"));
			Assert.True(atSender.Arrived.WaitOne(3000));
			Assert.Equal("hello unicast", Encoding.UTF8.GetString(atSender.Last.GetMessage()));

			// After the sender's group leaves, neither its group send nor its machine send may
			// reach the receiver.
			senderGroup.Leave();
			Thread.Sleep(200);
			sender.Send("grp", "ping", Encoding.UTF8.GetBytes("after leave"));
			sender.SendToMachine("grp", "127.0.0.1", "ping", Encoding.UTF8.GetBytes("after leave"));
			Assert.False(atReceiver.Arrived.WaitOne(1500));
		}

		[Fact]
		public void LowLevelBusRoundTripsZippedEncryptedBinaryBodies()
		{
			IOKPmb pmb = OKPmbFactory1.getInstance();
			string name = "//lowapp@lowgrp/*|zip=1;crypt=1/data";
			Assert.True(new com.dalrilia.pmb.impl.namesignature(name).m_Crypt);
			Received handler = new Received();
			// The same handler and param are needed to unregister. Param comes back with each
			// message.
			Assert.True(pmb.RegisterHandler(name, handler, "param"));
			Thread.Sleep(300);
			byte[] body = new byte[2000];
			// Seeded, so every run sends the same 2000 bytes.
			new Random(7).NextBytes(body);
			Assert.True(pmb.SendTo(name, body));
			Assert.True(handler.Arrived.WaitOne(3000));
			Assert.Equal(body, handler.Last.GetMessage());
			Assert.Equal("param", handler.Param);

			Assert.True(pmb.UnRegisterHandler(name, handler, "param"));
			Thread.Sleep(200);
			pmb.SendTo(name, body);
			Assert.False(handler.Arrived.WaitOne(1000));
			Assert.NotEqual(pmb.GenUniqName("p"), pmb.GenUniqName("p"));
		}

		[Fact]
		public void NamingPublishesAndRecallsNames()
		{
			IOKPmbNaming naming = OKPmbFactory1.getInstance().GetNamingService();
			string name = "//named@grp/*/svc";
			Assert.True(naming.PublishName(name));
			// Publishing and recalling are not seen at once, hence the polling.
			Assert.True(WaitFor(() => Array.IndexOf(naming.GetVisibleNames(null), name) >= 0));
			Assert.True(naming.RecallName(name));
			Assert.True(WaitFor(() => Array.IndexOf(naming.GetVisibleNames(null), name) < 0));
			Assert.False(naming.RecallName("//never@published/*/x"));
		}

		[Fact]
		public void GZipRoundTrip()
		{
			// 5000 repeated bytes must shrink, and "é" adds a multi-byte character. The last check
			// is that empty input round-trips to empty.
			byte[] data = Encoding.UTF8.GetBytes(new string('a', 5000) + "héllo");
			byte[] zipped = PTGZip.Zip(data);
			Assert.True(zipped.Length < data.Length);
			Assert.Equal(data, PTGZip.Unzip(zipped));
			Assert.Empty(PTGZip.Unzip(PTGZip.Zip(new byte[0])));
		}
	}
}
