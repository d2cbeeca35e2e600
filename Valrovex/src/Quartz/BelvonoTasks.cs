using Quartz;
using Quartz.Impl;
using System;
using System.Threading.Tasks;
using Valrovex.Pelritix;

namespace Valrovex.Quartz
{
    public static class BelvonoTasks { 

        /// <summary>
        /// The first run happens at once and then every INTERVALINHOURS hours. Scheduling again
        /// with the same job identity makes Quartz throw, so this runs once per process.
        /// </summary>
        public static async Task Initialize(MCMain _mcMain)
        {
           
       

            IScheduler scheduler = await new StdSchedulerFactory().GetScheduler();
            await scheduler.Start();

            JobDataMap jobDataMap = new JobDataMap();

            // BrevoJob reads this key on every run.
            jobDataMap.Put("mcMain", _mcMain); // notre paramètre





            // DÉFINIR LA TÂCHE (JOB)
            IJobDetail job = JobBuilder.Create<BrevoJob>()
              .WithIdentity("myJob", "belvono_cms")
             .UsingJobData(jobDataMap) // on affecte le JobDataMap ici
             .Build();

            // DÉFINIR LE DÉCLENCHEUR (TRIGGER) - RÉPÉTÉ TOUTES LES 12 HEURES INDÉFINIMENT
            ITrigger trigger = TriggerBuilder.Create()
                .WithIdentity("Belvono_Trigger", "belvono_cms")
                .StartNow()
                .WithSimpleSchedule(x => x
                    .WithIntervalInHours(BelvonoTasks.INTERVALINHOURS) // 👈 12 heures
                    .RepeatForever())
                .Build();

            // ORDONNANCER LA TÂCHE AVEC LE DÉCLENCHEUR
            await scheduler.ScheduleJob(job, trigger);

            Console.WriteLine($"Quartz job scheduled to run every "+ BelvonoTasks.INTERVALINHOURS.ToString()+" hours.");
        }


        public const int INTERVALINHOURS = 12;
    }
}
