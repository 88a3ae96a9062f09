using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace LorneLor.SessionMain
{
    /// <summary>
    /// Session management class. Provides connection to the device, 
    /// execution of server methods, access to the controller Password 
    /// Management system.
    /// </summary>
    [Guid("A818AB28-5796-4fd6-8DBD-C0CDDD40696C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]    
    public interface IRenbetixSession
    {
        /// <summary>
        /// Open connection to the device and start all communications    
        /// </summary>    
        /// <param name="strLocalAddress">
        ///    local adapter's IP address.  May be empty or NULL 
        /// </param>
        /// <param name="strRemoteAddress">
        ///    target device's IP address.  Required.  
        /// </param>
        /// <param name="iRemotePortNumber">
        ///    target's port number to connect (-1 to use default).
        /// </param>
        /// <param name="strUserName">
        ///    user name to connect to the device.  Required.  
        /// </param>
        /// <param name="strPassword">
        ///    password to connect to the device.  Required.  
        /// </param>
        /// <param name="uiTimeout">
        ///    timeout in milliseconds.  Pass API_UNLIMIT_TIMEOUT if the functions blocks 
        ///    the calling thread.  
        /// </param>
        /// <returns>
        ///    a result code value.
        /// </returns>
        [DispId(1)]
        UInt32 loginSession(
            string strLocalAddress, 
            string strRemoteAddress, 
            int iRemotePortNumber, 
            string strUserName,
            string strPassword,
            UInt32 uiTimeout
            );
        
        /// <summary>
        /// Shut connection from the client. 
        /// </summary>
        /// <param name="uiTimeout">
        ///    timeout in milliseconds.  Pass API_UNLIMIT_TIMEOUT if the functions blocks 
        ///    the calling thread.  
        /// </param>
        /// <returns>
        ///    a result code value.
        /// </returns>
        [DispId(2)]
        UInt32 logoutSession(UInt32 uiTimeout);
        
        /// <summary>
        ///    Send block of the data having "fixed" size.
        ///    Fixed data send windows operations.
        /// </summary>
        /// <param name="strData">   
        ///    fixed data block.  Can be obtained by UpdateFixedData(). Required.
        /// </param>
        /// <param name="strStorageName"> 
        ///    User defined name of the buffer.  Used to generate unique ID.  
        ///    '*' represents any name.
        /// </param>
        /// <param name="uiTimeout">      
        ///    timeout in milliseconds.  Pass API_UNLIMIT_TIMEOUT to if method
        ///    blocks the calling thread.
        /// </param>
        /// <returns>
        ///    a result code value.
        /// </returns>        
        [DispId(3)]
        UInt32 sendFixedData(
            string strData, 
            string strStorageName, 
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Send a request to transfer a block of fixed data. 
        ///    Result of the method is valid data if this method 
        ///    blocks the calling thread.
        /// </summary>
        /// <param name="iDataType">     
        ///    data type which client is requesting.  '-1' cannot be used.
        /// </param>
        /// <param name="strStorageName"> 
        ///    which storage to retrive from.  If This parameter is NULL, method returns
        ///    all available data of the specified type.
        /// </param>
        /// <param name="pstrData">  
        ///    [out] buffer where requested fixed data will be copied to.
        /// </param>
        /// <param name="uiTimeout">     
        ///    Max amount of time to wait for response.  
        ///    Pass API_UNLIMIT_TIMEOUT if caller blocks.
        /// </param>
        /// <returns>
        ///    a result code value.
        /// </returns>
        [DispId(4)]
        UInt32 requestFixedData(
            int iDataType, 
            string strStorageName, 
            out string pstrData, 
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Send URCL command or immediately execute URCL script.
        /// </summary>
        /// <param name="strData">
        ///    URCL command.    
        /// </param>
        /// <param name="uiTimeout">
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(5)]
        UInt32 sendStreamData(
            string strData,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Send URCL command or immediately execute URCL script.
        /// </summary>
        /// <param name="strData">
        ///    URCL command.    
        /// </param>
        /// <param name="uiTimeout">
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(6)]
        UInt32 sendPriorityData(
            string strData,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Save RAPID/URCL script.
        ///    Job save/manage/request windows operations.
        /// </summary>
        /// <param name="iTargetLocation"> 
        ///    save target location.
        /// </param>
        /// <param name="strStorageName">  
        ///    filename of the saved job/script.
        /// </param>
        /// <param name="strJobData">      
        ///    job data to save.
        /// </param>
        /// <param name="uiAccessType">    
        ///    access type to the file.
        /// </param>
        /// <param name="uiTimeout">       
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(7)]
        UInt32 saveJobData(
            int iTargetLocation, 
            string strStorageName, 
            string strJobData, 
            UInt32 uiAccessType,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Manage stored RAPID/URCL script.
        /// </summary>
        /// <param name="iTargetLocation">  
        ///    target controller's storage area.
        /// </param>
        /// <param name="strCurrentStorageName">
        ///    current file name.  If this name is '*', this method 
        ///    may apply to all files in a target location.
        /// </param>
        /// <param name="strNewStorageName">
        ///    new name which will be applied to current name.
        ///    If current name is '*', this is ignored.
        /// </param>
        /// <param name="uiActionType"> 
        ///    kind of action to the target data.
        /// </param>
        /// <param name="uiTimeout">        
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(8)]
        UInt32 manageJobData(
            int iTargetLocation, 
            string strCurrentStorageName,
            string strNewStorageName,
            UInt32 uiActionType,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    request the name list of stored RAPID/URCL script.
        /// </summary>
        /// <param name="iTargetLocation">
        ///    target location which the client request.
        /// </param>
        /// <param name="piJobCount">
        ///    [out] gets the total number of the whole data in the target location.
        /// </param>
        /// <param name="pstrStorageName">  
        ///    [out] buffer which received name list of jobs 
        ///    will be copied to.
        /// </param>
        /// <param name="uiTimeout">        
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(9)]
        UInt32 requestJobNameList(
            int iTargetLocation, 
            out int piJobCount, 
            out string pstrStorageName,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Get string describing a given result code.
        /// </summary>
        /// <param name="uiCode">
        ///    a result code.
        /// </param>
        /// <returns>the description string.</returns>
        [DispId(10)]
        String GetErrorCodeDescription(
            UInt32 uiCode
            );

        /// <summary>
        ///    Get string describing a job status.
        /// </summary>
        /// <param name="uiCode">
        ///    a job status.
        /// </param>
        /// <returns>the description string.</returns>
        [DispId(11)]
        String GetJobStatusDescription(
            UInt32 uiCode
            );

        /// <summary>
        ///    Used internally for message logging.
        /// </summary>
        /// <param name="iLevel"></param>
        /// <param name="strMsg"></param>
        [DispId(12)]
        void DbgWrite(
            int iLevel,
            string strMsg
            );

        /// <summary>
        ///    Send URCL command or immediately execute URCL script.
        /// </summary>
        /// <param name="strData">
        ///    URCL command.    
        /// </param>
        /// <param name="uiTimeout">
        ///    timeout
        /// </param>
        /// <param name="bWaitForACK">
        ///     if false, this method only waits till the stream data 
        ///     is sent out from sender.
        ///     Pass true if command is 
        ///     to be acknoledged before sending next steream command.
        /// </param>
        /// <param name="piuExecutionTime">
        ///     if bWaitForACK is true and RENBETIX-CALC is capable to 
        ///     estimate command execution time, this value will contains 
        ///     estimated execution time of sent stream data.
        ///     Otherwise, it will contains UINT32_NULL.  
        ///     Only valid when the acknowledge is arrived.
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(13)]
        UInt32 sendStreamData2(
            string strData,
            UInt32 uiTimeout,
            bool bWaitForACK,
            out UInt32 piuExecutionTime
            );

        /// <summary>
        ///    Copy specific rapid program.
        /// </summary>
        /// <param name="iTargetLocation">    
        ///    target controller's storage area.
        /// </param>
        /// <param name="strStorageName">     
        ///    program name to be copied.
        /// </param>
        /// <param name="uiTimeout">           
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(14)] 
        UInt32 copyJobData(
            int iTargetLocation,
            string strStorageName, 
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Send specific pre-loaded rapid program.
        /// </summary>
        /// <param name="strStorageName">     
        ///    program name to be sent.
        /// </param>
        /// <param name="uiTimeout">           
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(15)]
        UInt32 sendJobData(
            string strStorageName,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Get specified priority data.
        /// </summary>
        /// <param name="strData">
        ///    a command sent.
        /// </param>
        /// <param name="pstrRegData"> 
        ///    [out] buffer where received priority data will be copied to.
        /// </param>
        /// <param name="uiTimeout"> 
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(16)]
        UInt32 getPriorityData(
            string strData,
            out string pstrRegData,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Get all available fixed data list.
        /// </summary>
        /// <param name="pstrData">
        ///    [out] all available fixed data.
        /// </param>
        /// <param name="uiTimeout"> 
        ///    Client resulting method thread wants to wait.
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(17)]
        UInt32 getFixedDataList(
            out string pstrData,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Send correction table data.
        ///    Affine correction table data format are defined in CorrParam class.
        /// </summary>
        /// <param name="uiTableID"> 
        ///    Table identifier, which must be between CTCDATA_AFFINE_CORRECTION_TABLE_START 
        ///    and CTCDATA_AFFINE_CORRECTION_TABLE_END
        ///    Or, CTCDATA_PNS_CORRECTION_TABLE.
        /// </param>
        ///<param name="strCorrTableFilePath"> 
        ///    FilePath that is read in the RENBETIX-CALC PC.
        ///    NOTE :   If strCorrTable is NULL, the following parameters are valid.
        ///            strCorrTable must be  NULL  when companed to PNS-Share.
        /// </param>
        /// <param name="dM00"> 
        ///    The affine dM00 component of correction parameters.
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dM01"> 
        ///    The affine dM01 component of correction parameters.
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dM10"> 
        ///    The affine dM10 component of correction parameters.
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dM11"> 
        ///    The affine dM11 component of correction parameters.
        ///    Must be between -10.0 and +10.0
        /// </param>
        /// <param name="dDx">
        ///    The affine X-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -20.0 and 20.0.
        /// </param>
        /// <param name="dDy"> 
        ///    The affine Y-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -20.0 and 20.0.
        /// </param>
        /// <param name="uiTimeout"> 
        ///    timeout
        /// </param>
        /// <param name="bWaitForACK">
        ///     if bWaitForACK is false, this method only waits till the stream data 
        ///     is sent out from sender.    
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(18)]
        UInt32 sendCorrectionData(
            UInt32 uiTableID,
            string strCorrTableFilePath,
            double dM00,
            double dM01,
            double dM10,
            double dM11,
            double dDx,
            double dDy,
            UInt32 uiTimeout,
            bool bWaitForACK
            );

        /// <summary>
        ///    Send correction table data.
        ///    Correction table data format are defined in CorrParam class.
        /// </summary>    
        ///<param name="strCorrTableFilePath"> 
        ///    FilePath that is read in the RENBETIX-CALC PC.
        ///    NOTE :   If strCorrTable is NULL, the following parameters are valid.
        ///            strCorrTable must be  NULL  when companed to PNS-Share.
        /// </param>
        /// <param name="uiTableID"> 
        ///    Table identifier, which must be between CTCDATA_PNS_CORRECTION_TABLE_START 
        ///    and CTCDATA_PNS_CORRECTION_TABLE_END
        ///    Or, by using CTCDATA_PNS_CORRECTION_TABLE_START.
        /// </param>
        /// <param name="dScaleX"> 
        ///    The X-Scale component of correction parameters.
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dScaleY"> 
        ///    The Y-Scale component of correction parameters.
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dRotation"> 
        ///    Rotation component of correction parameters.
        ///    Must be between -10.0 and +10.0. 
        ///    Ignored when sent to a bidirectional VISION target.
        /// </param>
        /// <param name="dDx">
        ///    The affine X-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -20.0 and 20.0.
        /// </param>
        /// <param name="dDy"> 
        ///    The affine Y-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -20.0 and 20.0.
        /// </param>
        /// <param name="uiTimeout"> 
        ///    timeout
        /// </param>
        /// <param name="bWaitForACK">
        ///     if bWaitForACK is false, this method only waits till the stream data 
        ///     is sent out from sender.    
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(19)]
        UInt32 sendCorrectionData(
            UInt32 uiTableID,
            string strCorrTableFilePath,
            double dScaleX,
            double dScaleY,
            double dRotation,
            double dDx,
            double dDy,
            UInt32 uiTimeout,
            bool bWaitForACK
            );

        /// <summary>
        ///    Send correction table data.
        ///    Correction table data format are defined in CorrParam class.
        /// </summary>
        /// <param name="uiTableID"> 
        ///    Table identifier, which must be between CTCDATA_3D_CORRECTION_TABLE_START 
        ///    and CTCDATA_3D_CORRECTION_TABLE_END
        ///    Or, by using CTCDATA_3D_CORRECTION_TABLE_START.
        /// </param>
        /// <param name="strCorrTableFileName"> 
        ///    Table File path to send.
        /// </param>
        /// <param name="dScaleX"> 
        ///    The X-Scale component
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dScaleY"> 
        ///    The Y-Scale component of correction parameters.
        ///    Must be between -10.0 and +10.0.
        /// </param>
        /// <param name="dRotationX"> 
        ///    X-Rotation of correction parameters. (degrees) 
        ///    Must be between -15.0 and +15.0. 
        /// </param>
         /// <param name="dRotationY"> 
        ///    Y-Rotation of correction parameters. (degrees) 
        ///    Must be between -15.0 and +15.0.
        /// </param>
         /// <param name="dRotationZ">
        ///    Z-Rotation of correction parameters. (degrees) 
        ///    Must be between -15.0 and +15.0.
        /// </param>
        /// <param name="dDx">
        ///    The affine X-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -10.0 and 10.0.
        /// </param>
        /// <param name="dDy"> 
        ///    The affine Y-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -10.0 and 10.0.
        /// </param>
        /// <param name="dDz">
        ///    The affine Z-Offset component of correction parameters.
        ///    Value is always in millimeters regardless of the robot measure system.
        ///    Must be between -10.0 and 10.0.
        /// </param>
        /// <param name="uiTimeout"> 
        ///    timeout
        /// </param>
        /// <param name="bWaitForACK">
        ///    if bWaitForACK is false, this method only waits till the stream data 
        ///    is sent out from sender.    
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(20)]
        UInt32 sendCorrectionData(
            UInt32 uiTableID,
            string strCorrTableFileName,
            double dScaleX,
            double dScaleY,
            double dRotationX,
            double dRotationY,
            double dRotationZ,
            double dDx,
            double dDy,
            double dDz,
            UInt32 uiTimeout,
            bool bWaitForACK
            );

        /// <summary>
        ///    Copy file(s) between local and remote storages.
        /// </summary>
        /// <param name="iRemoteLocation">    
        ///    local user data folder.
        /// </param>
        /// <param name="strLocalStoragePath">     
        ///    target controller's folder path away from C:/HOME/
        /// </param>
        /// <param name="strRemoteStorageName">     
        ///    file name to be copied.
        /// </param>
        /// <param name="bToController">     
        ///    true to copy to the controller, false to copy from it.
        /// </param>
        /// <param name="uiTimeout">           
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(23)] 
        UInt32 copyUserDataFile(
            int iRemoteLocation,
            string strLocalStoragePath,
            string strRemoteStorageName, 
            bool bToController,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    Manage stored file.
        /// </summary>
        /// <param name="iTargetLocation">  
        ///    target controller's storage area.
        /// </param>
        /// <param name="strCurrentStorageName">
        ///    current file path away from C:/HOME/
        /// </param>
        /// <param name="strNewStorageName">
        ///    new name which will be applied to current name.
        ///    If current name is '*', this is ignored.
        /// </param>
        /// <param name="uiActionType"> 
        ///    kind of action to the target data.
        /// </param>
        /// <param name="uiTimeout">        
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(24)]
        UInt32 manageUserDataFile(
            int iTargetLocation, 
            string strCurrentStorageName,
            string strNewStorageName,
            UInt32 uiActionType,
            UInt32 uiTimeout
            );

        /// <summary>
        ///    request the name list of stored file.
        /// </summary>
        /// <param name="iTargetLocation">
        ///    target location away from C:/HOME/ 
        /// </param>
        /// <param name="piJobCount">
        ///    [out] gets the total number of the whole data in the target location.
        /// </param>
        /// <param name="pstrStorageName">  
        ///    [out] buffer which received name list of files 
        ///    will be copied to.
        /// </param>
        /// <param name="uiTimeout">        
        ///    timeout
        /// </param>
        /// <returns>a result code value.</returns>
        [DispId(25)]
        UInt32 requestUserDataFileList(
            int iTargetLocation, 
            out int piJobCount, 
            out string pstrStorageName,
            UInt32 uiTimeout
            );
    
    
    }
}
