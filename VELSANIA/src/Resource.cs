#pragma warning disable 1591

namespace VELSANIA {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		public partial class Id {
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id() {
			}
		}

		public partial class Integer {
			// aapt resource value: 0x7f090000
			public const int abc_config_activityDefaultDur = 2131296256;

			// aapt resource value: 0x7f090001
			public const int abc_config_activityShortDur = 2131296257;

			// aapt resource value: 0x7f090002
			public const int cancel_button_image_alpha = 2131296258;

			// aapt resource value: 0x7f090003
			public const int config_tooltipAnimTime = 2131296259;

			// aapt resource value: 0x7f090004
			public const int default_circle_indicator_orientation = 2131296260;

			// aapt resource value: 0x7f090005
			public const int default_title_indicator_footer_indicator_style = 2131296261;

			// aapt resource value: 0x7f090006
			public const int google_play_services_version = 2131296262;

			// aapt resource value: 0x7f090007
			public const int status_bar_notification_info_maxnum = 2131296263;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer() {
			}
		}
		
		public partial class Interpolator {
			// aapt resource value: 0x7f0a0000
			public const int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131361792;

			// aapt resource value: 0x7f0a0001
			public const int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131361793;

			// aapt resource value: 0x7f0a0002
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131361794;

			// aapt resource value: 0x7f0a0003
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131361795;

			// aapt resource value: 0x7f0a0004
			public const int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131361796;

			// aapt resource value: 0x7f0a0005
			public const int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131361797;

			// aapt resource value: 0x7f0a0006
			public const int fast_out_slow_in = 2131361798;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Interpolator() {
			}
		}
		
		public partial class Layout {
			// aapt resource value: 0x7f0b0000
			public const int abc_action_bar_title_item = 2131427328;

			// aapt resource value: 0x7f0b0001
			public const int abc_action_bar_up_container = 2131427329;

			// aapt resource value: 0x7f0b0002
			public const int abc_action_menu_item_layout = 2131427330;

			// aapt resource value: 0x7f0b0003
			public const int abc_action_menu_layout = 2131427331;

			// aapt resource value: 0x7f0b0004
			public const int abc_action_mode_bar = 2131427332;

			// aapt resource value: 0x7f0b0005
			public const int abc_action_mode_close_item_material = 2131427333;

			// aapt resource value: 0x7f0b0006
			public const int abc_activity_chooser_view = 2131427334;

			// aapt resource value: 0x7f0b0007
			public const int abc_activity_chooser_view_list_item = 2131427335;

			// aapt resource value: 0x7f0b0008
			public const int abc_alert_dialog_button_bar_material = 2131427336;

			// aapt resource value: 0x7f0b0009
			public const int abc_alert_dialog_material = 2131427337;

			// aapt resource value: 0x7f0b000a
			public const int abc_alert_dialog_title_material = 2131427338;

			// aapt resource value: 0x7f0b000b
			public const int abc_cascading_menu_item_layout = 2131427339;

			// aapt resource value: 0x7f0b000c
			public const int abc_dialog_title_material = 2131427340;

			// aapt resource value: 0x7f0b000d
			public const int abc_expanded_menu_layout = 2131427341;

			// aapt resource value: 0x7f0b000e
			public const int abc_list_menu_item_checkbox = 2131427342;

			// aapt resource value: 0x7f0b000f
			public const int abc_list_menu_item_icon = 2131427343;

			// aapt resource value: 0x7f0b0010
			public const int abc_list_menu_item_layout = 2131427344;

			// aapt resource value: 0x7f0b0011
			public const int abc_list_menu_item_radio = 2131427345;

			// aapt resource value: 0x7f0b0012
			public const int abc_popup_menu_header_item_layout = 2131427346;

			// aapt resource value: 0x7f0b0013
			public const int abc_popup_menu_item_layout = 2131427347;

			// aapt resource value: 0x7f0b0014
			public const int abc_screen_content_include = 2131427348;

			// aapt resource value: 0x7f0b0015
			public const int abc_screen_simple = 2131427349;

			// aapt resource value: 0x7f0b0016
			public const int abc_screen_simple_overlay_action_mode = 2131427350;

			// aapt resource value: 0x7f0b0017
			public const int abc_screen_toolbar = 2131427351;

			// aapt resource value: 0x7f0b0018
			public const int abc_search_dropdown_item_icons_2line = 2131427352;

			// aapt resource value: 0x7f0b0019
			public const int abc_search_view = 2131427353;

			// aapt resource value: 0x7f0b001a
			public const int abc_select_dialog_material = 2131427354;

			// aapt resource value: 0x7f0b001b
			public const int abc_tooltip = 2131427355;

			// aapt resource value: 0x7f0b001c
			public const int about_detail = 2131427356;

			// aapt resource value: 0x7f0b001d
			public const int about_view = 2131427357;

			// aapt resource value: 0x7f0b001e
			public const int alarm_ack_pin_view = 2131427358;

			// aapt resource value: 0x7f0b001f
			public const int alarm_dashboard_detail_view = 2131427359;

			// aapt resource value: 0x7f0b0020
			public const int alarm_detail_flip_page = 2131427360;

			// aapt resource value: 0x7f0b0021
			public const int alarm_detail_view = 2131427361;

			// aapt resource value: 0x7f0b0022
			public const int alarm_multi_ack_list_row = 2131427362;

			// aapt resource value: 0x7f0b0023
			public const int alarm_multi_ack_view = 2131427363;

			// aapt resource value: 0x7f0b0024
			public const int alarm_summary_list_row = 2131427364;

			// aapt resource value: 0x7f0b0025
			public const int alarm_summary_view = 2131427365;

			// aapt resource value: 0x7f0b0026
			public const int app_title_bar = 2131427366;

			// aapt resource value: 0x7f0b0027
			public const int base_activity_view = 2131427367;

			// aapt resource value: 0x7f0b0028
			public const int boolean_input_fragment = 2131427368;

			// aapt resource value: 0x7f0b0029
			public const int browser_actions_context_menu_page = 2131427369;

			// aapt resource value: 0x7f0b002a
			public const int browser_actions_context_menu_row = 2131427370;

			// aapt resource value: 0x7f0b002b
			public const int change_log_detail_page_view = 2131427371;

			// aapt resource value: 0x7f0b002c
			public const int change_log_detail_view = 2131427372;

			// aapt resource value: 0x7f0b002d
			public const int change_log_summary_remove_view = 2131427373;

			// aapt resource value: 0x7f0b002e
			public const int change_log_view = 2131427374;

			// aapt resource value: 0x7f0b002f
			public const int changelog_object_detail_list_row = 2131427375;

			// aapt resource value: 0x7f0b0030
			public const int climate_detail_cell = 2131427376;

			// aapt resource value: 0x7f0b0031
			public const int climate_detail_flip_page = 2131427377;

			// aapt resource value: 0x7f0b0032
			public const int climate_detail_list_row = 2131427378;

			// aapt resource value: 0x7f0b0033
			public const int climate_detail_row = 2131427379;

			// aapt resource value: 0x7f0b0034
			public const int climate_detail_view = 2131427380;

			// aapt resource value: 0x7f0b0035
			public const int climate_main_list_row = 2131427381;

			// aapt resource value: 0x7f0b0036
			public const int climate_main_view = 2131427382;

			// aapt resource value: 0x7f0b0037
			public const int climate_right_menu_showadvanced = 2131427383;

			// aapt resource value: 0x7f0b0038
			public const int common_recyclerview = 2131427384;

			// aapt resource value: 0x7f0b0039
			public const int compound_view = 2131427385;

			// aapt resource value: 0x7f0b003a
			public const int custom_dialog = 2131427386;

			// aapt resource value: 0x7f0b003b
			public const int d_list_header = 2131427387;

			// aapt resource value: 0x7f0b003c
			public const int d_list_simple_double_row = 2131427388;

			// aapt resource value: 0x7f0b003d
			public const int d_list_simple_single_row = 2131427389;

			// aapt resource value: 0x7f0b003e
			public const int d_simple_list_fragment = 2131427390;

			// aapt resource value: 0x7f0b003f
			public const int dashboard_reg_detail_row = 2131427391;

			// aapt resource value: 0x7f0b0040
			public const int dashboard_reg_detail_view = 2131427392;

			// aapt resource value: 0x7f0b0041
			public const int dashboard_reg_summary_row = 2131427393;

			// aapt resource value: 0x7f0b0042
			public const int dashboard_reg_summary_view = 2131427394;

			// aapt resource value: 0x7f0b0043
			public const int date_time_input_fragment = 2131427395;

			// aapt resource value: 0x7f0b0044
			public const int date_time_range_input_fragment = 2131427396;

			// aapt resource value: 0x7f0b0045
			public const int detail_page_group = 2131427397;

			// aapt resource value: 0x7f0b0046
			public const int detail_page_single = 2131427398;

			// aapt resource value: 0x7f0b0047
			public const int dialog_permission = 2131427399;

			// aapt resource value: 0x7f0b0048
			public const int expand_button = 2131427400;

			// aapt resource value: 0x7f0b0049
			public const int glist = 2131427401;

			// aapt resource value: 0x7f0b004a
			public const int glist2_header = 2131427402;

			// aapt resource value: 0x7f0b004b
			public const int glist2_row = 2131427403;

			// aapt resource value: 0x7f0b004c
			public const int glist2_text_cell = 2131427404;

			// aapt resource value: 0x7f0b004d
			public const int glist_fragment = 2131427405;

			// aapt resource value: 0x7f0b004e
			public const int glist_row = 2131427406;

			// aapt resource value: 0x7f0b004f
			public const int grid = 2131427407;

			// aapt resource value: 0x7f0b0050
			public const int grid2 = 2131427408;

			// aapt resource value: 0x7f0b0051
			public const int grid2_header = 2131427409;

			// aapt resource value: 0x7f0b0052
			public const int grid2_header_cell = 2131427410;

			// aapt resource value: 0x7f0b0053
			public const int grid2_row = 2131427411;

			// aapt resource value: 0x7f0b0054
			public const int grid2_text_cell = 2131427412;

			// aapt resource value: 0x7f0b0055
			public const int grid_cell = 2131427413;

			// aapt resource value: 0x7f0b0056
			public const int grid_entity_cell = 2131427414;

			// aapt resource value: 0x7f0b0057
			public const int grid_header = 2131427415;

			// aapt resource value: 0x7f0b0058
			public const int grid_header_cell = 2131427416;

			// aapt resource value: 0x7f0b0059
			public const int grid_row = 2131427417;

			// aapt resource value: 0x7f0b005a
			public const int grid_view_fragment = 2131427418;

			// aapt resource value: 0x7f0b005b
			public const int history_flip_page = 2131427419;

			// aapt resource value: 0x7f0b005c
			public const int history_interval_batch_view = 2131427420;

			// aapt resource value: 0x7f0b005d
			public const int history_interval_date_view = 2131427421;

			// aapt resource value: 0x7f0b005e
			public const int history_interval_view = 2131427422;

			// aapt resource value: 0x7f0b005f
			public const int history_legend_row = 2131427423;

			// aapt resource value: 0x7f0b0060
			public const int history_right_menu_legend_list_row = 2131427424;

			// aapt resource value: 0x7f0b0061
			public const int history_view = 2131427425;

			// aapt resource value: 0x7f0b0062
			public const int image_frame = 2131427426;

			// aapt resource value: 0x7f0b0063
			public const int inputdialog_date = 2131427427;

			// aapt resource value: 0x7f0b0064
			public const int inputdialog_datetime = 2131427428;

			// aapt resource value: 0x7f0b0065
			public const int inputdialog_enum = 2131427429;

			// aapt resource value: 0x7f0b0066
			public const int inputdialog_enum_row = 2131427430;

			// aapt resource value: 0x7f0b0067
			public const int inputdialog_numericv2 = 2131427431;

			// aapt resource value: 0x7f0b0068
			public const int inputdialog_object = 2131427432;

			// aapt resource value: 0x7f0b0069
			public const int inputdialog_object_row = 2131427433;

			// aapt resource value: 0x7f0b006a
			public const int inputdialog_time = 2131427434;

			// aapt resource value: 0x7f0b006b
			public const int key_info_list_overflow_menu = 2131427435;

			// aapt resource value: 0x7f0b006c
			public const int key_info_list_row = 2131427436;

			// aapt resource value: 0x7f0b006d
			public const int key_info_list_view = 2131427437;

			// aapt resource value: 0x7f0b006e
			public const int key_info_reorder_list = 2131427438;

			// aapt resource value: 0x7f0b006f
			public const int key_info_reorder_list_row = 2131427439;

			// aapt resource value: 0x7f0b0070
			public const int key_info_right_menu = 2131427440;

			// aapt resource value: 0x7f0b0071
			public const int keyinfos_select_overflow_menu = 2131427441;

			// aapt resource value: 0x7f0b0072
			public const int layer_detail_cell = 2131427442;

			// aapt resource value: 0x7f0b0073
			public const int layer_detail_flip_page = 2131427443;

			// aapt resource value: 0x7f0b0074
			public const int layer_detail_list_row = 2131427444;

			// aapt resource value: 0x7f0b0075
			public const int layer_detail_row = 2131427445;

			// aapt resource value: 0x7f0b0076
			public const int layer_detail_view = 2131427446;

			// aapt resource value: 0x7f0b0077
			public const int layer_main_list_row = 2131427447;

			// aapt resource value: 0x7f0b0078
			public const int layer_main_view = 2131427448;

			// aapt resource value: 0x7f0b0079
			public const int layer_right_menu_showadvanced = 2131427449;

			// aapt resource value: 0x7f0b007a
			public const int left_menu = 2131427450;

			// aapt resource value: 0x7f0b007b
			public const int left_menu_item = 2131427451;

			// aapt resource value: 0x7f0b007c
			public const int left_menu_item_divider = 2131427452;

			// aapt resource value: 0x7f0b007d
			public const int left_menu_row_connection = 2131427453;

			// aapt resource value: 0x7f0b007e
			public const int left_menu_row_other = 2131427454;

			// aapt resource value: 0x7f0b007f
			public const int left_menu_row_plugin = 2131427455;

			// aapt resource value: 0x7f0b0080
			public const int list_edit_row_boolean = 2131427456;

			// aapt resource value: 0x7f0b0081
			public const int list_edit_row_default = 2131427457;

			// aapt resource value: 0x7f0b0082
			public const int list_edit_row_string = 2131427458;

			// aapt resource value: 0x7f0b0083
			public const int list_header_row = 2131427459;

			// aapt resource value: 0x7f0b0084
			public const int list_input_fragment = 2131427460;

			// aapt resource value: 0x7f0b0085
			public const int list_item = 2131427461;

			// aapt resource value: 0x7f0b0086
			public const int list_item_divider = 2131427462;

			// aapt resource value: 0x7f0b0087
			public const int list_item_multiple = 2131427463;

			// aapt resource value: 0x7f0b0088
			public const int location_tree_selection_fragment = 2131427464;

			// aapt resource value: 0x7f0b0089
			public const int location_tree_selection_row = 2131427465;

			// aapt resource value: 0x7f0b008a
			public const int login_toc_confirmation_view = 2131427466;

			// aapt resource value: 0x7f0b008b
			public const int login_view = 2131427467;

			// aapt resource value: 0x7f0b008c
			public const int manualreg_edit_title_row = 2131427468;

			// aapt resource value: 0x7f0b008d
			public const int manualreg_edit_value_row = 2131427469;

			// aapt resource value: 0x7f0b008e
			public const int manualreg_edit_view = 2131427470;

			// aapt resource value: 0x7f0b008f
			public const int manualreg_main_flip_page = 2131427471;

			// aapt resource value: 0x7f0b0090
			public const int manualreg_main_header_row = 2131427472;

			// aapt resource value: 0x7f0b0091
			public const int manualreg_main_item_row = 2131427473;

			// aapt resource value: 0x7f0b0092
			public const int manualreg_main_read_only_row = 2131427474;

			// aapt resource value: 0x7f0b0093
			public const int manualreg_main_view = 2131427475;

			// aapt resource value: 0x7f0b0094
			public const int manualreg_right_menu_showadvanced = 2131427476;

			// aapt resource value: 0x7f0b0095
			public const int manuredrying_detail_cell = 2131427477;

			// aapt resource value: 0x7f0b0096
			public const int manuredrying_detail_flip_page = 2131427478;

			// aapt resource value: 0x7f0b0097
			public const int manuredrying_detail_list_row = 2131427479;

			// aapt resource value: 0x7f0b0098
			public const int manuredrying_detail_row = 2131427480;

			// aapt resource value: 0x7f0b0099
			public const int manuredrying_detail_view = 2131427481;

			// aapt resource value: 0x7f0b009a
			public const int manuredrying_main_list_row = 2131427482;

			// aapt resource value: 0x7f0b009b
			public const int manuredrying_main_view = 2131427483;

			// aapt resource value: 0x7f0b009c
			public const int manuredrying_right_menu_showadvanced = 2131427484;

			// aapt resource value: 0x7f0b009d
			public const int multi_edit_detail_page_group = 2131427485;

			// aapt resource value: 0x7f0b009e
			public const int multi_edit_detail_page_single = 2131427486;

			// aapt resource value: 0x7f0b009f
			public const int notification_action = 2131427487;

			// aapt resource value: 0x7f0b00a0
			public const int notification_action_tombstone = 2131427488;

			// aapt resource value: 0x7f0b00a1
			public const int notification_media_action = 2131427489;

			// aapt resource value: 0x7f0b00a2
			public const int notification_media_cancel_action = 2131427490;

			// aapt resource value: 0x7f0b00a3
			public const int notification_template_big_media = 2131427491;

			// aapt resource value: 0x7f0b00a4
			public const int notification_template_big_media_custom = 2131427492;

			// aapt resource value: 0x7f0b00a5
			public const int notification_template_big_media_narrow = 2131427493;

			// aapt resource value: 0x7f0b00a6
			public const int notification_template_big_media_narrow_custom = 2131427494;

			// aapt resource value: 0x7f0b00a7
			public const int notification_template_custom_big = 2131427495;

			// aapt resource value: 0x7f0b00a8
			public const int notification_template_icon_group = 2131427496;

			// aapt resource value: 0x7f0b00a9
			public const int notification_template_lines_media = 2131427497;

			// aapt resource value: 0x7f0b00aa
			public const int notification_template_media = 2131427498;

			// aapt resource value: 0x7f0b00ab
			public const int notification_template_media_custom = 2131427499;

			// aapt resource value: 0x7f0b00ac
			public const int notification_template_part_chronometer = 2131427500;

			// aapt resource value: 0x7f0b00ad
			public const int notification_template_part_time = 2131427501;

			// aapt resource value: 0x7f0b00ae
			public const int numeric_input_fragment = 2131427502;

			// aapt resource value: 0x7f0b00af
			public const int object_list_input_fragment = 2131427503;

			// aapt resource value: 0x7f0b00b0
			public const int object_list_row = 2131427504;

			// aapt resource value: 0x7f0b00b1
			public const int password_input_view = 2131427505;

			// aapt resource value: 0x7f0b00b2
			public const int pig_detail_cell = 2131427506;

			// aapt resource value: 0x7f0b00b3
			public const int pig_detail_flip_page = 2131427507;

			// aapt resource value: 0x7f0b00b4
			public const int pig_detail_list_row = 2131427508;

			// aapt resource value: 0x7f0b00b5
			public const int pig_detail_row = 2131427509;

			// aapt resource value: 0x7f0b00b6
			public const int pig_detail_view = 2131427510;

			// aapt resource value: 0x7f0b00b7
			public const int pig_main_list_row = 2131427511;

			// aapt resource value: 0x7f0b00b8
			public const int pig_main_view = 2131427512;

			// aapt resource value: 0x7f0b00b9
			public const int pig_right_menu_showadvanced = 2131427513;

			// aapt resource value: 0x7f0b00ba
			public const int plugin_version_row_view = 2131427514;

			// aapt resource value: 0x7f0b00bb
			public const int plugin_version_view = 2131427515;

			// aapt resource value: 0x7f0b00bc
			public const int policy_language_row_view = 2131427516;

			// aapt resource value: 0x7f0b00bd
			public const int policy_language_view = 2131427517;

			// aapt resource value: 0x7f0b00be
			public const int policy_view = 2131427518;

			// aapt resource value: 0x7f0b00bf
			public const int preference = 2131427519;

			// aapt resource value: 0x7f0b00c0
			public const int preference_category = 2131427520;

			// aapt resource value: 0x7f0b00c1
			public const int preference_category_material = 2131427521;

			// aapt resource value: 0x7f0b00c2
			public const int preference_dialog_edittext = 2131427522;

			// aapt resource value: 0x7f0b00c3
			public const int preference_dropdown = 2131427523;

			// aapt resource value: 0x7f0b00c4
			public const int preference_dropdown_material = 2131427524;

			// aapt resource value: 0x7f0b00c5
			public const int preference_information = 2131427525;

			// aapt resource value: 0x7f0b00c6
			public const int preference_information_material = 2131427526;

			// aapt resource value: 0x7f0b00c7
			public const int preference_list_fragment = 2131427527;

			// aapt resource value: 0x7f0b00c8
			public const int preference_material = 2131427528;

			// aapt resource value: 0x7f0b00c9
			public const int preference_recyclerview = 2131427529;

			// aapt resource value: 0x7f0b00ca
			public const int preference_widget_checkbox = 2131427530;

			// aapt resource value: 0x7f0b00cb
			public const int preference_widget_seekbar = 2131427531;

			// aapt resource value: 0x7f0b00cc
			public const int preference_widget_seekbar_material = 2131427532;

			// aapt resource value: 0x7f0b00cd
			public const int preference_widget_switch = 2131427533;

			// aapt resource value: 0x7f0b00ce
			public const int preference_widget_switch_compat = 2131427534;

			// aapt resource value: 0x7f0b00cf
			public const int profile_editor = 2131427535;

			// aapt resource value: 0x7f0b00d0
			public const int profile_editor_camera = 2131427536;

			// aapt resource value: 0x7f0b00d1
			public const int profile_selector = 2131427537;

			// aapt resource value: 0x7f0b00d2
			public const int profile_selector_empty_help_dialog = 2131427538;

			// aapt resource value: 0x7f0b00d3
			public const int profile_selector_empty_help_dialog_bd = 2131427539;

			// aapt resource value: 0x7f0b00d4
			public const int profile_selector_list_row = 2131427540;

			// aapt resource value: 0x7f0b00d5
			public const int property_detail_error_list_row = 2131427541;

			// aapt resource value: 0x7f0b00d6
			public const int property_detail_list_row = 2131427542;

			// aapt resource value: 0x7f0b00d7
			public const int property_reorder_fragment = 2131427543;

			// aapt resource value: 0x7f0b00d8
			public const int property_reorder_list_row = 2131427544;

			// aapt resource value: 0x7f0b00d9
			public const int property_selection_fragment = 2131427545;

			// aapt resource value: 0x7f0b00da
			public const int property_selection_list_row = 2131427546;

			// aapt resource value: 0x7f0b00db
			public const int registration_addedit_view = 2131427547;

			// aapt resource value: 0x7f0b00dc
			public const int registration_info = 2131427548;

			// aapt resource value: 0x7f0b00dd
			public const int registration_infolist = 2131427549;

			// aapt resource value: 0x7f0b00de
			public const int registration_list = 2131427550;

			// aapt resource value: 0x7f0b00df
			public const int registration_view = 2131427551;

			// aapt resource value: 0x7f0b00e0
			public const int riched_object_activity = 2131427552;

			// aapt resource value: 0x7f0b00e1
			public const int riched_object_detail_error_list_row = 2131427553;

			// aapt resource value: 0x7f0b00e2
			public const int riched_object_detail_list_row = 2131427554;

			// aapt resource value: 0x7f0b00e3
			public const int right_menu = 2131427555;

			// aapt resource value: 0x7f0b00e4
			public const int right_menu_header_row = 2131427556;

			// aapt resource value: 0x7f0b00e5
			public const int right_menu_list_row = 2131427557;

			// aapt resource value: 0x7f0b00e6
			public const int right_menu_locations_list_expandable_row = 2131427558;

			// aapt resource value: 0x7f0b00e7
			public const int right_menu_locations_list_row = 2131427559;

			// aapt resource value: 0x7f0b00e8
			public const int right_menu_new = 2131427560;

			// aapt resource value: 0x7f0b00e9
			public const int right_menu_options_list_row = 2131427561;

			// aapt resource value: 0x7f0b00ea
			public const int right_menu_toggle_list_row = 2131427562;

			// aapt resource value: 0x7f0b00eb
			public const int select_dialog_item_material = 2131427563;

			// aapt resource value: 0x7f0b00ec
			public const int select_dialog_multichoice_material = 2131427564;

			// aapt resource value: 0x7f0b00ed
			public const int select_dialog_singlechoice_material = 2131427565;

			// aapt resource value: 0x7f0b00ee
			public const int serviceaccess_list_row = 2131427566;

			// aapt resource value: 0x7f0b00ef
			public const int serviceaccess_password_view = 2131427567;

			// aapt resource value: 0x7f0b00f0
			public const int serviceaccess_remote_view = 2131427568;

			// aapt resource value: 0x7f0b00f1
			public const int serviceaccess_view = 2131427569;

			// aapt resource value: 0x7f0b00f2
			public const int serviceaccess_webview = 2131427570;

			// aapt resource value: 0x7f0b00f3
			public const int setting_list_row_toggle_switch = 2131427571;

			// aapt resource value: 0x7f0b00f4
			public const int setting_list_row_twoline = 2131427572;

			// aapt resource value: 0x7f0b00f5
			public const int setting_view = 2131427573;

			// aapt resource value: 0x7f0b00f6
			public const int string_input_fragment = 2131427574;

			// aapt resource value: 0x7f0b00f7
			public const int support_simple_spinner_dropdown_item = 2131427575;

			// aapt resource value: 0x7f0b00f8
			public const int survey_camera_list_row = 2131427576;

			// aapt resource value: 0x7f0b00f9
			public const int survey_detail_alarm_card = 2131427577;

			// aapt resource value: 0x7f0b00fa
			public const int survey_detail_alarm_view = 2131427578;

			// aapt resource value: 0x7f0b00fb
			public const int survey_detail_cell = 2131427579;

			// aapt resource value: 0x7f0b00fc
			public const int survey_detail_dashboard_view = 2131427580;

			// aapt resource value: 0x7f0b00fd
			public const int survey_detail_flip_page = 2131427581;

			// aapt resource value: 0x7f0b00fe
			public const int survey_detail_row = 2131427582;

			// aapt resource value: 0x7f0b00ff
			public const int survey_detail_search_view = 2131427583;

			// aapt resource value: 0x7f0b0100
			public const int survey_detail_view = 2131427584;

			// aapt resource value: 0x7f0b0101
			public const int survey_detail_widget = 2131427585;

			// aapt resource value: 0x7f0b0102
			public const int survey_detail_widget_extra_card = 2131427586;

			// aapt resource value: 0x7f0b0103
			public const int survey_detail_widget_extra_view = 2131427587;

			// aapt resource value: 0x7f0b0104
			public const int survey_detail_widget_view = 2131427588;

			// aapt resource value: 0x7f0b0105
			public const int survey_grid = 2131427589;

			// aapt resource value: 0x7f0b0106
			public const int survey_grid_cell = 2131427590;

			// aapt resource value: 0x7f0b0107
			public const int survey_grid_header = 2131427591;

			// aapt resource value: 0x7f0b0108
			public const int survey_grid_header_cell = 2131427592;

			// aapt resource value: 0x7f0b0109
			public const int survey_grid_location_cell = 2131427593;

			// aapt resource value: 0x7f0b010a
			public const int survey_grid_row = 2131427594;

			// aapt resource value: 0x7f0b010b
			public const int survey_search_autocompletelistview = 2131427595;

			// aapt resource value: 0x7f0b010c
			public const int survey_search_available_card = 2131427596;

			// aapt resource value: 0x7f0b010d
			public const int survey_search_available_view = 2131427597;

			// aapt resource value: 0x7f0b010e
			public const int survey_search_selected_view = 2131427598;

			// aapt resource value: 0x7f0b010f
			public const int survey_summary_view = 2131427599;

			// aapt resource value: 0x7f0b0110
			public const int vpi__tab = 2131427600;

			// aapt resource value: 0x7f0b0111
			public const int widget_toast = 2131427601;

			// aapt resource value: 0x7f0b0112
			public const int wizard_wrapper_view = 2131427602;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout() {
			}
		}
		
		public partial class Mipmap {
			// aapt resource value: 0x7f0c0000
			public const int ic_launcher = 2131492864;

			// aapt resource value: 0x7f0c0001
			public const int ic_launcher_round = 2131492865;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Mipmap() {
			}
		}
		
		public partial class Raw {
			// aapt resource value: 0x7f0d0000
			public const int new_alarm = 2131558400;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Raw() {
			}
		}
		
		public partial class String {
			// aapt resource value: 0x7f0e0000
			public const int abc_action_bar_home_description = 2131623936;

			// aapt resource value: 0x7f0e0001
			public const int abc_action_bar_up_description = 2131623937;

			// aapt resource value: 0x7f0e0002
			public const int abc_action_menu_overflow_description = 2131623938;

			// aapt resource value: 0x7f0e0003
			public const int abc_action_mode_done = 2131623939;

			// aapt resource value: 0x7f0e0005
			public const int abc_activitychooserview_choose_application = 2131623941;

			// aapt resource value: 0x7f0e0004
			public const int abc_activity_chooser_view_see_all = 2131623940;

			// aapt resource value: 0x7f0e0006
			public const int abc_capital_off = 2131623942;

			// aapt resource value: 0x7f0e0007
			public const int abc_capital_on = 2131623943;

			// aapt resource value: 0x7f0e0008
			public const int abc_menu_alt_shortcut_label = 2131623944;

			// aapt resource value: 0x7f0e0009
			public const int abc_menu_ctrl_shortcut_label = 2131623945;

			// aapt resource value: 0x7f0e000a
			public const int abc_menu_delete_shortcut_label = 2131623946;

			// aapt resource value: 0x7f0e000b
			public const int abc_menu_enter_shortcut_label = 2131623947;

			// aapt resource value: 0x7f0e000c
			public const int abc_menu_function_shortcut_label = 2131623948;

			// aapt resource value: 0x7f0e000d
			public const int abc_menu_meta_shortcut_label = 2131623949;

			// aapt resource value: 0x7f0e000e
			public const int abc_menu_shift_shortcut_label = 2131623950;

			// aapt resource value: 0x7f0e000f
			public const int abc_menu_space_shortcut_label = 2131623951;

			// aapt resource value: 0x7f0e0010
			public const int abc_menu_sym_shortcut_label = 2131623952;

			// aapt resource value: 0x7f0e0011
			public const int abc_prepend_shortcut_label = 2131623953;

			// aapt resource value: 0x7f0e0012
			public const int abc_search_hint = 2131623954;

			// aapt resource value: 0x7f0e0013
			public const int abc_searchview_description_clear = 2131623955;

			// aapt resource value: 0x7f0e0014
			public const int abc_searchview_description_query = 2131623956;

			// aapt resource value: 0x7f0e0015
			public const int abc_searchview_description_search = 2131623957;

			// aapt resource value: 0x7f0e0016
			public const int abc_searchview_description_submit = 2131623958;

			// aapt resource value: 0x7f0e0017
			public const int abc_searchview_description_voice = 2131623959;

			// aapt resource value: 0x7f0e0018
			public const int abc_shareactionprovider_share_with = 2131623960;

			// aapt resource value: 0x7f0e0019
			public const int abc_shareactionprovider_share_with_application = 2131623961;

			// aapt resource value: 0x7f0e001a
			public const int abc_toolbar_collapse_description = 2131623962;

			// aapt resource value: 0x7f0e001b
			public const int app_name = 2131623963;

			// aapt resource value: 0x7f0e001c
			public const int common_google_play_services_enable_button = 2131623964;

			// aapt resource value: 0x7f0e001d
			public const int common_google_play_services_enable_text = 2131623965;

			// aapt resource value: 0x7f0e001e
			public const int common_google_play_services_enable_title = 2131623966;

			// aapt resource value: 0x7f0e001f
			public const int common_google_play_services_install_button = 2131623967;

			// aapt resource value: 0x7f0e0020
			public const int common_google_play_services_install_text = 2131623968;

			// aapt resource value: 0x7f0e0021
			public const int common_google_play_services_install_title = 2131623969;

			// aapt resource value: 0x7f0e0022
			public const int common_google_play_services_notification_channel_name = 2131623970;

			// aapt resource value: 0x7f0e0023
			public const int common_google_play_services_notification_ticker = 2131623971;

			// aapt resource value: 0x7f0e0024
			public const int common_google_play_services_unknown_issue = 2131623972;

			// aapt resource value: 0x7f0e0025
			public const int common_google_play_services_unsupported_text = 2131623973;

			// aapt resource value: 0x7f0e0026
			public const int common_google_play_services_update_button = 2131623974;

			// aapt resource value: 0x7f0e0027
			public const int common_google_play_services_update_text = 2131623975;

			// aapt resource value: 0x7f0e0028
			public const int common_google_play_services_update_title = 2131623976;

			// aapt resource value: 0x7f0e0029
			public const int common_google_play_services_updating_text = 2131623977;

			// aapt resource value: 0x7f0e002a
			public const int common_google_play_services_wear_update_text = 2131623978;

			// aapt resource value: 0x7f0e002b
			public const int common_open_on_phone = 2131623979;

			// aapt resource value: 0x7f0e002c
			public const int common_signin_button_text = 2131623980;

			// aapt resource value: 0x7f0e002d
			public const int common_signin_button_text_long = 2131623981;

			// aapt resource value: 0x7f0e002e
			public const int copy = 2131623982;

			// aapt resource value: 0x7f0e002f
			public const int copy_toast_msg = 2131623983;

			// aapt resource value: 0x7f0e0030
			public const int default_web_client_id = 2131623984;

			// aapt resource value: 0x7f0e0031
			public const int expand_button_title = 2131623985;

			// aapt resource value: 0x7f0e0032
			public const int fallback_menu_item_copy_link = 2131623986;

			// aapt resource value: 0x7f0e0033
			public const int fallback_menu_item_open_in_browser = 2131623987;

			// aapt resource value: 0x7f0e0034
			public const int fallback_menu_item_share_link = 2131623988;

			// aapt resource value: 0x7f0e0035
			public const int fcm_fallback_notification_channel_label = 2131623989;

			// aapt resource value: 0x7f0e0036
			public const int firebase_database_url = 2131623990;

			// aapt resource value: 0x7f0e0037
			public const int gcm_defaultSenderId = 2131623991;

			// aapt resource value: 0x7f0e0038
			public const int google_api_key = 2131623992;

			// aapt resource value: 0x7f0e0039
			public const int google_app_id = 2131623993;

			// aapt resource value: 0x7f0e003a
			public const int google_crash_reporting_api_key = 2131623994;

			// aapt resource value: 0x7f0e003b
			public const int google_storage_bucket = 2131623995;

			// aapt resource value: 0x7f0e003c
			public const int not_set = 2131623996;

			// aapt resource value: 0x7f0e003d
			public const int preference_copied = 2131623997;

			// aapt resource value: 0x7f0e003e
			public const int project_id = 2131623998;

			// aapt resource value: 0x7f0e003f
			public const int search_menu_title = 2131623999;

			// aapt resource value: 0x7f0e0040
			public const int status_bar_notification_info_overflow = 2131624000;

			// aapt resource value: 0x7f0e0041
			public const int summary_collapsed_preference_list = 2131624001;

			// aapt resource value: 0x7f0e0042
			public const int v7_preference_off = 2131624002;

			// aapt resource value: 0x7f0e0043
			public const int v7_preference_on = 2131624003;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String() {
			}
		}
	}
}
#pragma warning restore 1591
