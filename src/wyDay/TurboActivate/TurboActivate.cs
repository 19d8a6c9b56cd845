using System;


namespace wyDay.TurboActivate
{
	// delegates
	public delegate void TrialCallbackHandler(object sender, StatusArgs e);

	#region "enums"
	/// <summary>
	/// Each member is a separate bit, so members can be combined with |. For example, TA_USER |
	/// TA_DISALLOW_VM is 6.
	/// </summary>
	[Flags]
	public enum TA_Flags : uint
	{
		/// <summary>
		/// This specifies that the Genuine Validation Data is for the system (all users).
		/// </summary>
		TA_SYSTEM = 1,

		/// <summary>
		/// This specifies that the Genuine Validation Data is for a specific user.
		/// </summary>
		TA_USER = 2,

		/// <summary>
		/// Disallow the current app from running inside a Virtual Machine.
		/// </summary>
		TA_DISALLOW_VM = 4,

		/// <summary>
		/// Valid for online trials where validations do not contribute to the unverified trial usage limit.
		/// </summary>
		TA_UNVERIFIED_TRIAL = 16,

		/// <summary>
		/// Valid for online trials and in combination with the <see cref="TA_DateCheckFlags.TA_HAS_NOT_EXPIRED"/> setting.
		/// </summary>
		TA_VERIFIED_TRIAL = 32
	}

	/// <summary>
	/// <para>Flags for CheckAndSaveDateSetting().</para>
	/// </summary>
	[Flags]
	public enum TA_DateCheckFlags : uint
	{
		/// <summary>
		/// This is for date based trials where you don't have a server that you can query for the time.
		/// </summary>
		/// <remarks>If this flag is set, then <see cref="TA_TrialStatus.TA_CB_EXPIRED_FRAUD"/> will never be set because we can't be sure if the date is cheated.</remarks>
		TA_HAS_NOT_EXPIRED = 0x01
	}
	#endregion


	/// <summary>
	/// No explicit values are given, so members are numbered 0 to 4 in declaration order and
	/// reordering changes them.
	/// </summary>
	public enum IsGenuineResult
	{
		Genuine,
		GenuineFeaturesChanged,
		NotGenuine,
		NotGenuineInVM,
		InternetError
	}

	/// <summary>
	/// The underlying type is uint. By declaration order, TA_CB_EXPIRED is 0 and
	/// TA_CB_EXPIRED_FRAUD is 1.
	/// </summary>
	public enum TA_TrialStatus : uint
	{
		/// <summary>
		/// This is the regular trial case where the trial has expired. Display the expired message.
		/// </summary>
		TA_CB_EXPIRED,

		/// <summary>
		/// This is the case where the user is a cheater. Disable features or take some other action.
		/// </summary>
		TA_CB_EXPIRED_FRAUD
	}

}
