/*
 * Declares one empty subclass of LoginLogicForHW per channel; none adds or overrides anything, so
 * each behaves exactly as that base class and a new channel needs only one more such line.
 */
using UnityEngine;

public class LoginLogicFor91 : LoginLogicForHW {}
public class LoginLogicForTB : LoginLogicForHW {}
public class LoginLogicForUC : LoginLogicForHW {}
public class LoginLogicFor360 : LoginLogicForHW {}
public class LoginLogicForXiaoMi : LoginLogicForHW {}
public class LoginLogicForANZHI : LoginLogicForHW {}
public class LoginLogicForDANGLE : LoginLogicForHW {}
public class LoginLogicForDUOKU : LoginLogicForHW {}
public class LoginLogicFor49U : LoginLogicForHW {}
public class LoginLogicForBBG : LoginLogicForHW {}
public class LoginLogicForGfan : LoginLogicForHW {}
public class LoginLogicFor37wan : LoginLogicForHW {}
public class LoginLogicFor7725 : LoginLogicForHW {}
public class LoginLogicFor6399 : LoginLogicForHW {}
public class LoginLogicForPPS : LoginLogicForHW {}
public class LoginLogicForUmi : LoginLogicForHW {}
public class LoginLogicForkupai : LoginLogicForHW {}
public class LoginLogicForlenovo : LoginLogicForHW {}
public class LoginLogicForHTC : LoginLogicForHW {}
public class LoginLogicForcaimi : LoginLogicForHW {}
public class LoginLogicFor7K7K : LoginLogicForHW {}
public class LoginLogicForAnFan : LoginLogicForHW {}
