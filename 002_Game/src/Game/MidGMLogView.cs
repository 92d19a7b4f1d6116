/*
 * Gathers the controls of one FairyGUI component into public fields: fifteen buttons, three
 * groups, four lists and three text inputs. Each is found by its child name in the constructor.
 * The class holds no behaviour of its own, so handlers and list contents are set up by whatever
 * code receives these fields. The fields are ordered by widget type and every lookup is separate,
 * so adding or removing one line affects only that field.
 */
using FairyGUI;
namespace Game
{
	public class MidGMLogView
	{
		public FairyGUI.GButton btn_close;
		public FairyGUI.GButton btn_clear;
		public FairyGUI.GButton btn_clear_error;
		public FairyGUI.GButton btn_move;
		public FairyGUI.GButton btn_bottom;
		public FairyGUI.GButton btn_open_gm;
		public FairyGUI.GButton btn_send;
		public FairyGUI.GButton btn_check_printProto;
		public FairyGUI.GButton btn_check_writeLog;
		public FairyGUI.GButton btn_check_writeRecord;
		public FairyGUI.GButton btn_close_gm;
		public FairyGUI.GButton btn_open_search_item;
		public FairyGUI.GButton btn_test;
		public FairyGUI.GButton btn_search_item;
		public FairyGUI.GButton btn_close_search_item;
		public FairyGUI.GGroup group_log;
		public FairyGUI.GGroup group_search_item;
		public FairyGUI.GGroup group_gm;
		public FairyGUI.GList list_log;
		public FairyGUI.GList list_gm;
		public FairyGUI.GList list_item;
		public FairyGUI.GList list_log_error;
		public FairyGUI.GTextInput text_input;
		public FairyGUI.GTextInput text_input_gm;
		public FairyGUI.GTextInput text_input_item;
		public MidGMLogView(FairyGUI.GComponent root)
		{
			// A name that is not present makes the asButton read fail with a
			// NullReferenceException. That stops construction before the remaining fields are set.
			this.btn_close = (root.GetChild("btn_close").asButton);
			this.btn_clear = (root.GetChild("btn_clear").asButton);
			this.btn_clear_error = (root.GetChild("btn_clear_error").asButton);
			this.btn_move = (root.GetChild("btn_move").asButton);
			this.btn_bottom = (root.GetChild("btn_bottom").asButton);
			this.btn_open_gm = (root.GetChild("btn_open_gm").asButton);
			this.btn_send = (root.GetChild("btn_send").asButton);
			// The btn_check_ buttons are cast with asButton like every other button, so no
			// separate checkbox type is involved.
			this.btn_check_printProto = (root.GetChild("btn_check_printProto").asButton);
			this.btn_check_writeLog = (root.GetChild("btn_check_writeLog").asButton);
			this.btn_check_writeRecord = (root.GetChild("btn_check_writeRecord").asButton);
			this.btn_close_gm = (root.GetChild("btn_close_gm").asButton);
			this.btn_open_search_item = (root.GetChild("btn_open_search_item").asButton);
			this.btn_test = (root.GetChild("btn_test").asButton);
			this.btn_search_item = (root.GetChild("btn_search_item").asButton);
			this.btn_close_search_item = (root.GetChild("btn_close_search_item").asButton);
			// The group fields reference the GGroup objects themselves. The widgets inside them
			// are bound separately by their own names.
			this.group_log = (root.GetChild("group_log").asGroup);
			this.group_search_item = (root.GetChild("group_search_item").asGroup);
			this.group_gm = (root.GetChild("group_gm").asGroup);
			this.list_log = (root.GetChild("list_log").asList);
			this.list_gm = (root.GetChild("list_gm").asList);
			this.list_item = (root.GetChild("list_item").asList);
			this.list_log_error = (root.GetChild("list_log_error").asList);
			this.text_input = (root.GetChild("text_input").asTextInput);
			this.text_input_gm = (root.GetChild("text_input_gm").asTextInput);
			this.text_input_item = (root.GetChild("text_input_item").asTextInput);
		}
	}
}
