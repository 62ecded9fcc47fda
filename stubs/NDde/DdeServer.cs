// Stand-in for the NDde DDE server types (DdeServer, DdeConversation, DdeContext, ExecuteResult).
// DDE does not exist here, so the server serves in-process: a caller connects to a topic, sends
// commands and disconnects, and the server's overrides see each step as they would over DDE.
using System.Collections.Generic;

namespace NDde
{
	public enum ExecuteResult
	{
		Processed,
		NotProcessed,
		TooBusy
	}

	/// <summary>The context a server runs in; nothing here depends on it.</summary>
	public class DdeContext
	{
	}

	/// <summary>One open conversation between a client and the server on a topic.</summary>
	public class DdeConversation
	{
		private readonly string m_topic;

		internal DdeConversation(string topic)
		{
			m_topic = topic;
		}

		public string Topic { get { return m_topic; } }
	}

	public abstract class DdeServer
	{
		private readonly List<DdeConversation> m_conversations = new List<DdeConversation>();

		protected DdeServer(string service, DdeContext context)
		{
		}

		/// <summary>
		/// Opens a conversation on the topic; null when OnBeforeConnect refuses it.
		/// </summary>
		public DdeConversation Connect(string topic)
		{
			if (!OnBeforeConnect(topic))
			{
				return null;
			}
			DdeConversation conv = new DdeConversation(topic);
			m_conversations.Add(conv);
			OnAfterConnect(conv);
			return conv;
		}

		/// <summary>Hands a command sent on an open conversation to OnExecute.</summary>
		public ExecuteResult Execute(DdeConversation conv, string command)
		{
			if (!m_conversations.Contains(conv))
			{
				return ExecuteResult.NotProcessed;
			}
			return OnExecute(conv, command);
		}

		/// <summary>Ends every open conversation, calling OnDisconnect for each.</summary>
		public void Disconnect()
		{
			DdeConversation[] open = m_conversations.ToArray();
			m_conversations.Clear();
			foreach (DdeConversation conv in open)
			{
				OnDisconnect(conv);
			}
		}

		protected virtual bool OnBeforeConnect(string topic)
		{
			return true;
		}

		protected virtual void OnAfterConnect(DdeConversation conversation)
		{
		}

		protected virtual void OnDisconnect(DdeConversation conversation)
		{
		}

		protected virtual ExecuteResult OnExecute(DdeConversation conversation, string command)
		{
			return ExecuteResult.NotProcessed;
		}
	}
}
