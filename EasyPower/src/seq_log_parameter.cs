using System;
using Easy_Power.Properties;

namespace Easy_Power
{
	//-----------------------------------------------
	public class OptionsUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// Set by whoever raises the options-updated event; each flag reports one option state from
		/// the options dialog to the main window.
		/// </summary>
		public bool    repeat_enable { get; set; } 
		public bool    sequencing_file_correct { get; set; } 
		public bool    logging_file_exist { get; set; }  

		//Constructor for the custom EventArgs class
		public OptionsUpdatedEventArgs()
		{
		}
	} //end of OptionsUpdatedEventArgs

	//-----------------------------------------------
	// class SeqLogParameter
	// used for transfer sequencing and logging parameter 
	// between main form and options form
	public class SeqLogParameter
	{
		//sequencing parameter
		public  string  	seq_file_name;  
		public  bool   		seq_repeat;
		public  bool   		seq_endless_loop;
		public  bool   		seq_file_with_R;
		public  bool   		seq_file_check_result;
		public  bool   		seq_stop_on_error;

		/// <summary>
		/// Run state fields are plain public fields with no locking, so readers see whatever the
		/// last writer stored.
		/// </summary>
		public  bool   		seq_is_running; 
		public  bool   		seq_cmd_error;

		public  int   		seq_repeat_number; 

		/// <summary>
		/// Progress counters for the running sequence; nothing here keeps them within
		/// seq_repeat_number or seq_file_total_cmd_count.
		/// </summary>
		public  int   		seq_current_repeat_number;
		public  int   		seq_current_cmd_index;
		public  int   		seq_file_total_cmd_count; 

		public  int   		seq_remain_time_ms; 

		/// <summary>
		/// Elapsed time is kept as display text, not as a number.
		/// </summary>
		public  string  	seq_elapsed_time;

		//logging parameter
		public  string  	log_file_name; 
		public  string  	log_folder_name;
		public  bool   		log_file_overwrite;
		public  bool   		log_start_with_seq;
		public  bool   		log_stop_with_seq;
		public  bool		log_stop_on_error;
		public  bool   		log_one_file_for_all;

		public  bool   		log_is_running; 
		public  int   		log_interval; 

		//general control option parameter
		public  string       ini_file_name; 
		/// <summary>
		/// Logging can also start and stop with fg, separately from the sequence options above.
		/// </summary>
		public bool          log_start_with_fg;
		public bool          log_stop_with_fg;

	} //end of SeqLogParameter


}
