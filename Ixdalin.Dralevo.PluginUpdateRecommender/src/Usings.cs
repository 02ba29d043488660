global using System;
global using System.Collections.Generic;
global using System.Security;
global using System.Threading;
global using System.Threading.Tasks;

global using Microsoft.Deployment.WindowsInstaller;
global using Microsoft.Extensions.DependencyInjection;
global using Microsoft.Extensions.Logging;
global using Microsoft.Extensions.Logging.Abstractions;
