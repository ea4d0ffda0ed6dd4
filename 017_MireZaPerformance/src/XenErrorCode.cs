namespace MireZa.Performance
{
	/// <summary>
	/// The XenAPI failures the service tells apart, by the name a Failure gives first.
	/// </summary>
	public enum XenErrorCode
	{
		InternalError,
		SESSION_AUTHENTICATION_FAILED,
		SESSION_INVALID,
		SESSION_NOT_REGISTERED,
		HOST_IS_SLAVE,
		AccessDenied,
		SessionDestinationNotAvailable,
		ConnectionReset
	}
}
