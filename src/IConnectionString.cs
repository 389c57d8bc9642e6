/*
 * Declares a read-only database connection entry: machine, instance, database, credentials and
 * archive flag, plus two methods that format them as text.
 */
namespace Dravidor.Business.Csla
{
  public interface IConnectionString : IHasId
  {
    string FileName { get; }
    string Name { get; }
    string MachineName { get; }
    string InstanceName { get; }
    string DatabaseName { get; }
    bool IntegratedSecurity { get; }
    string UserName { get; }
    string Password { get; }
    bool IsArchived { get; }

    string FormatConnectionString();
    string FormatMachineInstanceDatabase();
  }
}
