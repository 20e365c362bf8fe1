@echo off
rem Creates (c) or deletes (d) the task that starts the agent at logon.
rem Usage: ScheduleStartupTask.bat <exe path> <task name> c or d
if /I "%~3"=="c" schtasks /Create /F /SC ONLOGON /TN "%~2" /TR "\"%~1\""
if /I "%~3"=="d" schtasks /Delete /F /TN "%~2"
