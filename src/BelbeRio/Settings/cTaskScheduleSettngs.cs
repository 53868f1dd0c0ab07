using System.Threading.Tasks;

using System.ServiceProcess;

using Microsoft.Win32.TaskScheduler;

namespace BelbeRio.Settings
{
    /// <summary>
    /// Plain holder with no validation; every reference member starts as null, so readers must
    /// check each one before use.
    /// </summary>
    public class cTaskScheduleSettngs
    {
        /// <summary>
        /// Handle the Schedule type of the Task.
        /// </summary>
        private TaskTriggerType _oScheduleType;
        /// <summary>
        /// Without an assignment this holds the enum's zero value. Nothing here keeps it in step
        /// with the trigger properties, so callers decide which trigger applies.
        /// </summary>
        public TaskTriggerType oScheduleType { get => _oScheduleType; set => _oScheduleType = value; }

        /// <summary>
        /// Handle the LOgOn details info.
        /// </summary>
        private LogonTrigger _logonTrigger;
        /// <summary>
        /// The five trigger properties are independent; setting one never clears the others.
        /// </summary>
        public LogonTrigger logonTrigger { get => _logonTrigger; set => _logonTrigger = value; }

        /// <summary>
        /// Handle the Daily details info.
        /// </summary>
        private DailyTrigger _dailyTrigger;
        public DailyTrigger dailyTrigger { get => _dailyTrigger; set => _dailyTrigger = value; }

        /// <summary>
        /// Handle the Weekly details info.
        /// </summary>
        private WeeklyTrigger _weeklyTrigger;
        public WeeklyTrigger weeklyTrigger { get => _weeklyTrigger; set => _weeklyTrigger = value; }

        /// <summary>
        /// Handle the Time details info.
        /// </summary>
        private TimeTrigger _timeTrigger;
        public TimeTrigger timeTrigger { get => _timeTrigger; set => _timeTrigger = value; }

        /// <summary>
        /// Handle the Idle details info.
        /// </summary>
        private IdleTrigger _idleTrigger;
        public IdleTrigger idleTrigger { get => _idleTrigger; set => _idleTrigger = value; }

        /// <summary>
        /// Gets or sets the Task Service Executable file name.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// Setters store whatever they are given, null or empty included.
        /// </summary>
        public string FileName { get => _FileName; set => _FileName = value; }

        /// <summary>
        /// Gets or sets the Task Service arguments.
        /// </summary>
        private string _Args;
        public string Args { get => _Args; set => _Args = value; }

        /// <summary>
        /// Handle the Task Description Text.
        /// </summary>
        private string _TaskDesc;
        public string TaskDesc { get => _TaskDesc; set => _TaskDesc = value; }


        /// <summary>
        /// Identify and handle Next run time string (FromatedString).
        /// </summary>
        private string _NextTaskRunDetails;
        /// <summary>
        /// A stored string, not recomputed when a trigger changes.
        /// </summary>
        public string NextTaskRunDetails { get => _NextTaskRunDetails; set => _NextTaskRunDetails = value; }

        /// <summary>
        /// Identify and handle the Task Name string.
        /// </summary>
        private string _ScheduleName;
        public string ScheduleName { get => _ScheduleName; set => _ScheduleName = value; }

    }
}
