public enum MCDBInfoKey
{
    key_Version
}
namespace MailChatHelper
{
    public enum MCLANTcpConnectType
    {
        None = 0,
        /// <summary>
        /// Explicit numeric values identify the connection kind exchanged between machines, so
        /// changing them breaks compatibility with peers using the existing numbers.
        /// </summary>
        DownloadFile = 2101
    }
    public enum MCLANUdpMessageType
    {
        None = 0,
        /// <summary>
        /// These message values must match across computers on the network; renumbering one stops
        /// peers from recognising the request or reply.
        /// </summary>
        WantDownloadFile = 11001,
        CanDownloadFile = 11002
    }
    public enum BriDialType
    {
        /// <summary>
        /// 双音多频 
        /// </summary>
        DTMF = 0,
        FSK = 1
    }
	public enum BriPhoneHookHangState {
		/// <summary>
		/// 无状态
		/// </summary>
		None= 0,
		/// <summary>
		/// 摘机
		/// </summary>
		Hook = 1,
		/// <summary>
		/// 挂机
		/// </summary>
		Hang = 2

	}
}
