namespace BelbeRio.Base
{
    /// <summary>
    /// Numbered log messages, passed as int to App_Log.LogException(int, Exception).
    /// </summary>
    public enum eLogMsg
    {
        MSG126 = 126,
        MSG127 = 127,
        MSG128 = 128,
        MSG129 = 129,
        MSG130 = 130,
        MSG131 = 131,
        MSG132 = 132,
        MSG133 = 133,
        MSG134 = 134,
        MSG135 = 135,
        MSG140 = 140,
        MSG142 = 142,
        MSG143 = 143,
        MSG144 = 144,
        MSG145 = 145,
        MSG146 = 146,
        MSG147 = 147,
        MSG148 = 148,
        MSG149 = 149,
        MSG150 = 150,
        MSG151 = 151,
        MSG152 = 152
    }
}
